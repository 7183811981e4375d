// Stand-in for the commercial DevExpress UI library, which no package registry serves: thin
// subclasses of WinForms controls under the DevExpress names, with only the members the
// connector's dialogs call.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public static readonly UserLookAndFeel Default = new UserLookAndFeel();
    }
}

namespace DevExpress.Utils
{
    public class ToolTipController : Component
    {
        private readonly ToolTip m_ToolTip = new ToolTip();

        public ToolTipController(IContainer container) { container.Add(this); }

        public int AutoPopDelay { get { return m_ToolTip.AutoPopDelay; } set { m_ToolTip.AutoPopDelay = value; } }
    }
}

namespace DevExpress.XtraBars
{
    /// <summary>
    /// BarManager here builds no bars or menus, and BeginInit, EndInit and ForceLinkCreate do
    /// nothing; the DevExpress class creates and lays out its bars there.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container.Add(this); }

        public ArrayList DockControls { get; } = new ArrayList();

        public Control Form { get; set; }

        public void ForceLinkCreate() { }

        public void BeginInit() { }

        public void EndInit() { }
    }

    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Controls;

    public class XtraForm : Form
    {
        public class FormIconOptions
        {
            private readonly Form m_Form;

            internal FormIconOptions(Form form) { m_Form = form; }

            public bool ShowIcon { get { return m_Form.ShowIcon; } set { m_Form.ShowIcon = value; } }
        }

        public XtraForm() { IconOptions = new FormIconOptions(this); }

        public FormIconOptions IconOptions { get; private set; }
    }

    public class SimpleButton : Button { }

    public class LabelControl : Label { }

    public class TextEdit : TextBox { }

    public class MemoEdit : TextBox
    {
        public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; }
    }

    public class CheckEdit : CheckBox { }

    public class SpinEdit : NumericUpDown { }

    public class ComboBoxEdit : ComboBox
    {
        public class RepositoryItemComboBox : ISupportInitialize
        {
            private readonly ComboBoxEdit m_Owner;

            internal RepositoryItemComboBox(ComboBoxEdit owner)
            {
                m_Owner = owner;
                Items = new ComboBoxItemCollection(owner);
            }

            public ComboBoxItemCollection Items { get; private set; }

            /// <summary>
            /// Buttons added here are kept but never drawn, unlike DevExpress, where each
            /// EditorButton appears in the editor.
            /// </summary>
            public ArrayList Buttons { get; } = new ArrayList();

            public TextEditStyles TextEditStyle
            {
                get { return ComboBoxStyle.DropDownList == m_Owner.DropDownStyle ? TextEditStyles.DisableTextEditor : TextEditStyles.Standard; }
                set { m_Owner.DropDownStyle = TextEditStyles.DisableTextEditor == value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
            }

            public void BeginInit() { }

            public void EndInit() { }
        }

        public class ComboBoxItemCollection
        {
            private readonly ComboBoxEdit m_Owner;

            internal ComboBoxItemCollection(ComboBoxEdit owner) { m_Owner = owner; }

            public void Add(object item) { m_Owner.Items.Add(item); }

            public void AddRange(ICollection items)
            {
                foreach (object item in items)
                {
                    m_Owner.Items.Add(item);
                }
            }
        }

        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get; private set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; private set; }
    }
}
