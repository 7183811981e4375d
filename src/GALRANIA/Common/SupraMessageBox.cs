/*
 * Builds a small modal Yes/No dialog in code, shows it centred on the screen, and returns the
 * chosen button's DialogResult; the form is disposed as soon as it closes.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

namespace GALRANIA.Common
{
    /// <summary>
    /// A Yes/No question in the look and feel of the dialogs.
    /// </summary>
    public static class SupraMessageBox
    {
        public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption)
        {
            using (XtraForm form = new XtraForm())
            {
                LabelControl label = new LabelControl { Text = text, Location = new Point(12, 12), Size = new Size(400, 90) };
                // Each button's DialogResult ends ShowDialog with that value.
                SimpleButton yes = new SimpleButton { Text = "&Yes", DialogResult = DialogResult.Yes, Location = new Point(250, 110) };
                SimpleButton no = new SimpleButton { Text = "&No", DialogResult = DialogResult.No, Location = new Point(337, 110) };
                form.Text = caption;
                form.ClientSize = new Size(424, 145);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Controls.AddRange(new Control[] { label, yes, no });
                // Enter answers Yes and Escape answers No.
                form.AcceptButton = yes;
                form.CancelButton = no;
                return form.ShowDialog();
            }
        }
    }
}
