/*
 * Builds a fixed-size modal prompt entirely in code: a label, one text box prefilled with the
 * given value, and OK and Cancel buttons.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace GALRANIA.Common.Forms
{
    /// <summary>
    /// Asks for one line of text.
    /// </summary>
    public class InputDialog : XtraForm
    {
        private readonly TextEdit txtValue;

        public InputDialog(string caption, string prompt, string value)
        {
            LabelControl lblPrompt = new LabelControl { Text = prompt, Location = new Point(12, 12), Size = new Size(400, 16) };
            txtValue = new TextEdit { Name = "txtValue", Text = value, Location = new Point(12, 34), Size = new Size(400, 20) };
            SimpleButton btnOK = new SimpleButton { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 66) };
            SimpleButton btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(337, 66) };
            Text = caption;
            ClientSize = new Size(424, 101);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { lblPrompt, txtValue, btnOK, btnCancel });
            // Enter presses OK and Escape presses Cancel; each button's DialogResult closes the
            // modal dialog with that result.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Returns the box's current text even after Cancel, so callers check the dialog result
        /// first.
        /// </summary>
        public string Value { get { return txtValue.Text; } }
    }
}
