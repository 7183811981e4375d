using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using GALRANIA.Common.PdfLib;
using static CB_Folder_3._3.FolderSettings;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// Dialog for every PDF option, with the same flavour list as <see cref="SetupStdDialog"/>.
    /// </summary>
    public class SetupDialog : XtraForm
    {
        private readonly List<Flavour> m_Flavour;
        private readonly ExporterImageImageOnlyPdfA m_PdfA;
        private readonly List<CheckEdit> m_Permissions = new List<CheckEdit>();

        private ComboBoxEdit lstFlavour, lstNavigate, lstLayout, lstMagnify;
        private SimpleButton btnFileType, btnOK, btnCancel;
        private TextEdit txtTitle, txtAuthor, txtSubject, txtKeywords, txtBookmarks, txtPartName, txtUserPassword, txtOwnerPassword;
        private CheckEdit chkPdfA, chkSplitFile, chkClearPartName, chkUseCustomProperties;
        private CheckEdit chkFullScreen, chkResizeToPage, chkCenter, chkShowTitle, chkShowMenuBar, chkShowToolBars, chkShowWindowControls;
        private SpinEdit spnMaximumFileSize, spnStartPage;
        private MemoEdit txtCustomProperties;

        internal SetupDialog(IEnumerable<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, ImageLevel imageLevel)
        {
            InitializeComponent();

            m_Flavour = new List<Flavour>();

            // Under version "3.1" the image-only flavours are not offered and the found exporters
            // get no tag suffix.
            bool notExpress = ("3.1" != Utilities.ExpressVer());
            string tag = "";
            m_PdfA = new ExporterImageImageOnlyPdfA();
            if (notExpress)
            {
                tag = " (OCR and Super Compression)";
                m_Flavour.Add(new Flavour("PDF (Image Only)", new ExporterImageImageOnlyPdf(), job, releaseData));
                m_Flavour.Add(new Flavour("PDF/A (Image Only)", m_PdfA, job, releaseData));
            }

            // find the existing DorreNia PDF and PDF/A exporters
            Guid[] exporterIds = { new Guid("{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}"), new Guid("{b8ed3080-72c5-4f2b-976d-3629dd70cd48}") };
            string pdfLabel = "PDF";
            foreach (Guid id in exporterIds)
            {
                foreach (IExporter exporter in exporters)
                {
                    if (exporter.Id.Equals(id))
                    {
                        m_Flavour.Add(new Flavour(pdfLabel + tag, exporter as IExporterEx, job, releaseData));
                        break;
                    }
                }

                pdfLabel = "PDF/A";
            }

            lstFlavour.Properties.Items.AddRange(m_Flavour);
        }

        internal Guid Flavour
        {
            get { return (-1 != lstFlavour.SelectedIndex) ? ((Flavour)lstFlavour.SelectedItem).Id : Guid.Empty; }
            set
            {
                lstFlavour.SelectedIndex = -1;
                lstFlavour.SelectedItem = m_Flavour.Find(flavour => value == flavour.Id);
            }
        }

        internal PdfWriter.Compliance Compliance
        {
            get { return chkPdfA.Checked ? PdfWriter.Compliance.PdfA : PdfWriter.Compliance.Pdf; }
            set { chkPdfA.Checked = PdfWriter.Compliance.PdfA == value; }
        }

        internal string Title { get { return txtTitle.Text; } set { txtTitle.Text = value; } }
        internal string Author { get { return txtAuthor.Text; } set { txtAuthor.Text = value; } }
        internal string Subject { get { return txtSubject.Text; } set { txtSubject.Text = value; } }
        internal string Keywords { get { return txtKeywords.Text; } set { txtKeywords.Text = value; } }
        internal string Bookmarks { get { return txtBookmarks.Text; } set { txtBookmarks.Text = value; } }
        internal bool SplitFile { get { return chkSplitFile.Checked; } set { chkSplitFile.Checked = value; } }
        internal string PartName { get { return txtPartName.Text; } set { txtPartName.Text = value; } }
        internal bool ClearPartName { get { return chkClearPartName.Checked; } set { chkClearPartName.Checked = value; } }
        internal int MaximumFileSize { get { return (int)spnMaximumFileSize.Value; } set { spnMaximumFileSize.Value = value; } }
        internal bool UseCustomProperties { get { return chkUseCustomProperties.Checked; } set { chkUseCustomProperties.Checked = value; } }
        internal string[] CustomProperties { get { return txtCustomProperties.Lines; } set { txtCustomProperties.Lines = value; } }
        internal string UserPassword { get { return txtUserPassword.Text; } set { txtUserPassword.Text = value; } }
        internal string OwnerPassword { get { return txtOwnerPassword.Text; } set { txtOwnerPassword.Text = value; } }
        internal bool FullScreen { get { return chkFullScreen.Checked; } set { chkFullScreen.Checked = value; } }
        internal bool ResizeToPage { get { return chkResizeToPage.Checked; } set { chkResizeToPage.Checked = value; } }
        internal bool Center { get { return chkCenter.Checked; } set { chkCenter.Checked = value; } }
        internal bool ShowTitle { get { return chkShowTitle.Checked; } set { chkShowTitle.Checked = value; } }
        internal bool ShowMenuBar { get { return chkShowMenuBar.Checked; } set { chkShowMenuBar.Checked = value; } }
        internal bool ShowToolBars { get { return chkShowToolBars.Checked; } set { chkShowToolBars.Checked = value; } }
        internal bool ShowWindowControls { get { return chkShowWindowControls.Checked; } set { chkShowWindowControls.Checked = value; } }
        internal PdfSettings.Navigation Navigate { get { return (PdfSettings.Navigation)lstNavigate.SelectedItem; } set { lstNavigate.SelectedItem = value; } }
        internal new PdfSettings.PageLayout Layout { get { return (PdfSettings.PageLayout)lstLayout.SelectedItem; } set { lstLayout.SelectedItem = value; } }
        internal int StartPage { get { return (int)spnStartPage.Value; } set { spnStartPage.Value = value; } }
        internal PdfSettings.Magnification Magnify { get { return (PdfSettings.Magnification)lstMagnify.SelectedItem; } set { lstMagnify.SelectedItem = value; } }

        internal PdfSettings.Permissions Allowed
        {
            get
            {
                PdfSettings.Permissions allowed = PdfSettings.Permissions.None;
                foreach (CheckEdit check in m_Permissions)
                {
                    allowed |= check.Checked ? (PdfSettings.Permissions)check.Tag : PdfSettings.Permissions.None;
                }
                return allowed;
            }
            set
            {
                foreach (CheckEdit check in m_Permissions)
                {
                    check.Checked = 0 != (value & (PdfSettings.Permissions)check.Tag);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnFileType_Click(object sender, EventArgs e)
        {
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;
            flavour.Compliance = Compliance;
            flavour.Setup(false);
            Compliance = flavour.Compliance;
        }

        private void lstFlavour_SelectedIndexChanged(object sender, EventArgs e)
        {
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;
            btnFileType.Enabled = (null != flavour) && flavour.IsCustomizable;
        }

        private static LabelControl Caption(string text, int x, int y)
        {
            return new LabelControl { Text = text, Location = new Point(x, y + 3), AutoSize = true };
        }

        private static ComboBoxEdit Combo(string name, Array items, int x, int y, int width)
        {
            ComboBoxEdit list = new ComboBoxEdit { Name = name, Location = new Point(x, y), Size = new Size(width, 20) };
            list.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            list.Properties.Items.AddRange(items);
            return list;
        }

        private void InitializeComponent()
        {
            this.lstFlavour = Combo("lstFlavour", new object[0], 110, 12, 300);
            this.lstFlavour.SelectedIndexChanged += new EventHandler(this.lstFlavour_SelectedIndexChanged);
            this.btnFileType = new SimpleButton { Name = "btnFileType", Text = "Set&up...", Location = new Point(420, 11), Size = new Size(75, 23) };
            this.btnFileType.Click += new EventHandler(this.btnFileType_Click);
            this.chkPdfA = new CheckEdit { Name = "chkPdfA", Text = "PDF/A compliant", Location = new Point(510, 12), AutoSize = true };

            this.txtTitle = new TextEdit { Name = "txtTitle", Location = new Point(110, 44), Size = new Size(300, 20) };
            this.txtAuthor = new TextEdit { Name = "txtAuthor", Location = new Point(110, 70), Size = new Size(300, 20) };
            this.txtSubject = new TextEdit { Name = "txtSubject", Location = new Point(110, 96), Size = new Size(300, 20) };
            this.txtKeywords = new TextEdit { Name = "txtKeywords", Location = new Point(110, 122), Size = new Size(300, 20) };
            this.txtBookmarks = new TextEdit { Name = "txtBookmarks", Location = new Point(110, 148), Size = new Size(300, 20) };

            this.chkSplitFile = new CheckEdit { Name = "chkSplitFile", Text = "Split file; maximum size (KB):", Location = new Point(12, 180), AutoSize = true };
            this.spnMaximumFileSize = new SpinEdit { Name = "spnMaximumFileSize", Location = new Point(230, 180), Size = new Size(80, 20), Minimum = 1, Maximum = int.MaxValue };
            this.txtPartName = new TextEdit { Name = "txtPartName", Location = new Point(110, 206), Size = new Size(200, 20) };
            this.chkClearPartName = new CheckEdit { Name = "chkClearPartName", Text = "No part name for one part", Location = new Point(320, 206), AutoSize = true };
            this.chkUseCustomProperties = new CheckEdit { Name = "chkUseCustomProperties", Text = "Custom properties (Name=Value):", Location = new Point(12, 236), AutoSize = true };
            this.txtCustomProperties = new MemoEdit { Name = "txtCustomProperties", Location = new Point(12, 260), Size = new Size(398, 70) };

            this.txtUserPassword = new TextEdit { Name = "txtUserPassword", Location = new Point(110, 342), Size = new Size(140, 20), UseSystemPasswordChar = true };
            this.txtOwnerPassword = new TextEdit { Name = "txtOwnerPassword", Location = new Point(360, 342), Size = new Size(140, 20), UseSystemPasswordChar = true };
            int position = 0;
            foreach (PdfSettings.Permissions permission in Enum.GetValues(typeof(PdfSettings.Permissions)))
            {
                if (PdfSettings.Permissions.None != permission && PdfSettings.Permissions.All != permission)
                {
                    this.m_Permissions.Add(new CheckEdit { Name = "chk" + permission, Text = permission.ToString(), Tag = permission, Location = new Point(12 + 150 * (position % 4), 370 + 24 * (position / 4)), AutoSize = true });
                    position++;
                }
            }

            this.chkFullScreen = new CheckEdit { Name = "chkFullScreen", Text = "Full screen", Location = new Point(430, 44), AutoSize = true };
            this.chkResizeToPage = new CheckEdit { Name = "chkResizeToPage", Text = "Resize window to page", Location = new Point(430, 68), AutoSize = true };
            this.chkCenter = new CheckEdit { Name = "chkCenter", Text = "Center window", Location = new Point(430, 92), AutoSize = true };
            this.chkShowTitle = new CheckEdit { Name = "chkShowTitle", Text = "Show title", Location = new Point(430, 116), AutoSize = true };
            this.chkShowMenuBar = new CheckEdit { Name = "chkShowMenuBar", Text = "Show menu bar", Location = new Point(430, 140), AutoSize = true };
            this.chkShowToolBars = new CheckEdit { Name = "chkShowToolBars", Text = "Show tool bars", Location = new Point(430, 164), AutoSize = true };
            this.chkShowWindowControls = new CheckEdit { Name = "chkShowWindowControls", Text = "Show window controls", Location = new Point(430, 188), AutoSize = true };
            this.lstNavigate = Combo("lstNavigate", Enum.GetValues(typeof(PdfSettings.Navigation)), 510, 214, 120);
            this.lstLayout = Combo("lstLayout", Enum.GetValues(typeof(PdfSettings.PageLayout)), 510, 240, 120);
            this.spnStartPage = new SpinEdit { Name = "spnStartPage", Location = new Point(510, 266), Size = new Size(120, 20), Minimum = 1, Maximum = int.MaxValue };
            this.lstMagnify = Combo("lstMagnify", Enum.GetValues(typeof(PdfSettings.Magnification)), 510, 292, 120);

            this.btnOK = new SimpleButton { Name = "btnOK", Text = "OK", Location = new Point(474, 430), Size = new Size(75, 23) };
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", Location = new Point(555, 430), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            this.Controls.AddRange(new Control[] {
                Caption("Format:", 12, 12), this.lstFlavour, this.btnFileType, this.chkPdfA,
                Caption("Title:", 12, 44), this.txtTitle, Caption("Author:", 12, 70), this.txtAuthor,
                Caption("Subject:", 12, 96), this.txtSubject, Caption("Keywords:", 12, 122), this.txtKeywords,
                Caption("Bookmarks:", 12, 148), this.txtBookmarks,
                this.chkSplitFile, this.spnMaximumFileSize, Caption("Part name:", 12, 206), this.txtPartName, this.chkClearPartName,
                this.chkUseCustomProperties, this.txtCustomProperties,
                Caption("User password:", 12, 342), this.txtUserPassword, Caption("Owner password:", 262, 342), this.txtOwnerPassword,
                this.chkFullScreen, this.chkResizeToPage, this.chkCenter, this.chkShowTitle, this.chkShowMenuBar, this.chkShowToolBars, this.chkShowWindowControls,
                Caption("Navigation:", 430, 214), this.lstNavigate, Caption("Layout:", 430, 240), this.lstLayout,
                Caption("Start page:", 430, 266), this.spnStartPage, Caption("Magnification:", 430, 292), this.lstMagnify,
                this.btnOK, this.btnCancel });
            this.Controls.AddRange(this.m_Permissions.ToArray());

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(642, 465);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PDF Setup";
        }
    }
}
