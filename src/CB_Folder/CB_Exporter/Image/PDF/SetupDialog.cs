/*
 * A DevExpress form with one control per PDF option, each exposed as a read/write property: the
 * caller sets the properties, shows the dialog and reads them back after OK. The constructor fills
 * the flavour list from the two image-only writers and from any host exporters that match two
 * fixed Ids. Picking a customizable flavour enables the Setup button, which runs that flavour's
 * own setup with the PDF/A checkbox state. The permission checkboxes are combined into one flags
 * value.
 */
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
        /// <summary>
        /// The flavours in list order; the Flavour setter searches this list by Id.
        /// </summary>
        private readonly List<Flavour> m_Flavour;
        /// <summary>
        /// One checkbox for each permission flag except None and All, each holding its flag in Tag.
        /// </summary>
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

            // As in SetupStdDialog: the image-only flavours (not under version "3.1"), then the
            // host's PDF and PDF/A exporters.
            bool notExpress = ("3.1" != Utilities.ExpressVer());
            // Stays empty under "3.1", so the host flavours are then labelled just "PDF" and
            // "PDF/A".
            string tag = "";
            if (notExpress)
            {
                tag = " (OCR and Super Compression)";
                m_Flavour.Add(new Flavour("PDF (Image Only)", new ExporterImageImageOnlyPdf(), job, releaseData));
                m_Flavour.Add(new Flavour("PDF/A (Image Only)", new ExporterImageImageOnlyPdfA(), job, releaseData));
            }

            // The first Id gets the "PDF" label and the second gets "PDF/A". An Id with no
            // matching host exporter adds nothing. Example, not "3.1" and both found: four
            // entries, the two image-only ones, then "PDF (OCR and Super Compression)" and "PDF/A
            // (OCR and Super Compression)".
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

                // Set after each Id whether or not it was found, so the label follows the Id's
                // position and not the number of matches.
                pdfLabel = "PDF/A";
            }

            lstFlavour.Properties.Items.AddRange(m_Flavour);
        }

        internal Guid Flavour
        {
            get { return (-1 != lstFlavour.SelectedIndex) ? ((Flavour)lstFlavour.SelectedItem).Id : Guid.Empty; }
            set
            {
                // Clears the selection first; Find returns null when no flavour has this Id.
                lstFlavour.SelectedIndex = -1;
                lstFlavour.SelectedItem = m_Flavour.Find(flavour => value == flavour.Id);
            }
        }

        internal PdfWriter.Compliance Compliance
        {
            // Only the checkbox decides this; any value other than PdfA unchecks it on set.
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
        /// <summary>
        /// In kilobytes. The spin range of 1 to int.MaxValue keeps the cast in range, and
        /// ExporterImagePdf multiplies the value by 1024 when it splits.
        /// </summary>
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
        /// <summary>
        /// These casts need an item selected; each combo lists every value of its enum.
        /// </summary>
        internal PdfSettings.Navigation Navigate { get { return (PdfSettings.Navigation)lstNavigate.SelectedItem; } set { lstNavigate.SelectedItem = value; } }
        internal new PdfSettings.PageLayout Layout { get { return (PdfSettings.PageLayout)lstLayout.SelectedItem; } set { lstLayout.SelectedItem = value; } }
        internal int StartPage { get { return (int)spnStartPage.Value; } set { spnStartPage.Value = value; } }
        internal PdfSettings.Magnification Magnify { get { return (PdfSettings.Magnification)lstMagnify.SelectedItem; } set { lstMagnify.SelectedItem = value; } }

        internal PdfSettings.Permissions Allowed
        {
            get
            {
                // ORs in the Tag flag of each checked box. Example: boxes tagged A and C checked
                // give A | C; none checked gives None.
                PdfSettings.Permissions allowed = PdfSettings.Permissions.None;
                foreach (CheckEdit check in m_Permissions)
                {
                    allowed |= check.Checked ? (PdfSettings.Permissions)check.Tag : PdfSettings.Permissions.None;
                }
                return allowed;
            }
            set
            {
                // Checks each box whose flag shares a bit with value, so a combined value such as
                // A | C checks both boxes.
                foreach (CheckEdit check in m_Permissions)
                {
                    check.Checked = 0 != (value & (PdfSettings.Permissions)check.Tag);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog; nothing is validated here.
            DialogResult = DialogResult.OK;
        }

        private void btnFileType_Click(object sender, EventArgs e)
        {
            // Passes the checkbox's compliance to the flavour, runs the flavour's own setup, then
            // copies the result back so the checkbox shows any change. The button is enabled only
            // while a customizable flavour is selected.
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;
            flavour.Compliance = Compliance;
            flavour.Setup(false);
            Compliance = flavour.Compliance;
        }

        private void lstFlavour_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Null when the selection is cleared, as the Flavour setter does first.
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;
            btnFileType.Enabled = (null != flavour) && flavour.IsCustomizable;
        }

        private static LabelControl Caption(string text, int x, int y)
        {
            // Moves the label 3 pixels down so it sits level with the 20-pixel editor beside it.
            return new LabelControl { Text = text, Location = new Point(x, y + 3), AutoSize = true };
        }

        private static ComboBoxEdit Combo(string name, Array items, int x, int y, int width)
        {
            ComboBoxEdit list = new ComboBoxEdit { Name = name, Location = new Point(x, y), Size = new Size(width, 20) };
            // A value can only be picked from the list, because typing is disabled.
            list.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            list.Properties.Items.AddRange(items);
            return list;
        }

        /// <summary>
        /// Places every control at a fixed pixel position. Permission boxes go four to a row, 150
        /// pixels apart, with rows 24 pixels apart starting at y 370, so the fifth box (position 4)
        /// lands at (12, 394).
        /// </summary>
        private void InitializeComponent()
        {
            lstFlavour = Combo("lstFlavour", new object[0], 110, 12, 300);
            lstFlavour.SelectedIndexChanged += new EventHandler(lstFlavour_SelectedIndexChanged);
            btnFileType = new SimpleButton { Name = "btnFileType", Text = "Set&up...", Enabled = false, Location = new Point(420, 11), Size = new Size(75, 23) };
            btnFileType.Click += new EventHandler(btnFileType_Click);
            chkPdfA = new CheckEdit { Name = "chkPdfA", Text = "PDF/A compliant", Location = new Point(510, 12), AutoSize = true };

            txtTitle = new TextEdit { Name = "txtTitle", Location = new Point(110, 44), Size = new Size(300, 20) };
            txtAuthor = new TextEdit { Name = "txtAuthor", Location = new Point(110, 70), Size = new Size(300, 20) };
            txtSubject = new TextEdit { Name = "txtSubject", Location = new Point(110, 96), Size = new Size(300, 20) };
            txtKeywords = new TextEdit { Name = "txtKeywords", Location = new Point(110, 122), Size = new Size(300, 20) };
            txtBookmarks = new TextEdit { Name = "txtBookmarks", Location = new Point(110, 148), Size = new Size(300, 20) };

            chkSplitFile = new CheckEdit { Name = "chkSplitFile", Text = "Split file; maximum size (KB):", Location = new Point(12, 180), AutoSize = true };
            spnMaximumFileSize = new SpinEdit { Name = "spnMaximumFileSize", Location = new Point(230, 180), Size = new Size(80, 20), Minimum = 1, Maximum = int.MaxValue };
            txtPartName = new TextEdit { Name = "txtPartName", Location = new Point(110, 206), Size = new Size(200, 20) };
            chkClearPartName = new CheckEdit { Name = "chkClearPartName", Text = "No part name for one part", Location = new Point(320, 206), AutoSize = true };
            chkUseCustomProperties = new CheckEdit { Name = "chkUseCustomProperties", Text = "Custom properties (Name=Value):", Location = new Point(12, 236), AutoSize = true };
            txtCustomProperties = new MemoEdit { Name = "txtCustomProperties", Location = new Point(12, 260), Size = new Size(398, 70) };

            txtUserPassword = new TextEdit { Name = "txtUserPassword", Location = new Point(110, 342), Size = new Size(140, 20), UseSystemPasswordChar = true };
            txtOwnerPassword = new TextEdit { Name = "txtOwnerPassword", Location = new Point(360, 342), Size = new Size(140, 20), UseSystemPasswordChar = true };
            int position = 0;
            foreach (PdfSettings.Permissions permission in Enum.GetValues(typeof(PdfSettings.Permissions)))
            {
                if (PdfSettings.Permissions.None != permission && PdfSettings.Permissions.All != permission)
                {
                    m_Permissions.Add(new CheckEdit { Name = "chk" + permission, Text = permission.ToString(), Tag = permission, Location = new Point(12 + 150 * (position % 4), 370 + 24 * (position / 4)), AutoSize = true });
                    position++;
                }
            }

            chkFullScreen = new CheckEdit { Name = "chkFullScreen", Text = "Full screen", Location = new Point(430, 44), AutoSize = true };
            chkResizeToPage = new CheckEdit { Name = "chkResizeToPage", Text = "Resize window to page", Location = new Point(430, 68), AutoSize = true };
            chkCenter = new CheckEdit { Name = "chkCenter", Text = "Center window", Location = new Point(430, 92), AutoSize = true };
            chkShowTitle = new CheckEdit { Name = "chkShowTitle", Text = "Show title", Location = new Point(430, 116), AutoSize = true };
            chkShowMenuBar = new CheckEdit { Name = "chkShowMenuBar", Text = "Show menu bar", Location = new Point(430, 140), AutoSize = true };
            chkShowToolBars = new CheckEdit { Name = "chkShowToolBars", Text = "Show tool bars", Location = new Point(430, 164), AutoSize = true };
            chkShowWindowControls = new CheckEdit { Name = "chkShowWindowControls", Text = "Show window controls", Location = new Point(430, 188), AutoSize = true };
            lstNavigate = Combo("lstNavigate", Enum.GetValues(typeof(PdfSettings.Navigation)), 510, 214, 120);
            lstLayout = Combo("lstLayout", Enum.GetValues(typeof(PdfSettings.PageLayout)), 510, 240, 120);
            spnStartPage = new SpinEdit { Name = "spnStartPage", Location = new Point(510, 266), Size = new Size(120, 20), Minimum = 1, Maximum = int.MaxValue };
            lstMagnify = Combo("lstMagnify", Enum.GetValues(typeof(PdfSettings.Magnification)), 510, 292, 120);

            btnOK = new SimpleButton { Name = "btnOK", Text = "OK", Location = new Point(474, 430), Size = new Size(75, 23) };
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel = new SimpleButton { Name = "btnCancel", Text = "Cancel", Location = new Point(555, 430), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] {
                Caption("Format:", 12, 12), lstFlavour, btnFileType, chkPdfA,
                Caption("Title:", 12, 44), txtTitle, Caption("Author:", 12, 70), txtAuthor,
                Caption("Subject:", 12, 96), txtSubject, Caption("Keywords:", 12, 122), txtKeywords,
                Caption("Bookmarks:", 12, 148), txtBookmarks,
                chkSplitFile, spnMaximumFileSize, Caption("Part name:", 12, 206), txtPartName, chkClearPartName,
                chkUseCustomProperties, txtCustomProperties,
                Caption("User password:", 12, 342), txtUserPassword, Caption("Owner password:", 262, 342), txtOwnerPassword,
                chkFullScreen, chkResizeToPage, chkCenter, chkShowTitle, chkShowMenuBar, chkShowToolBars, chkShowWindowControls,
                Caption("Navigation:", 430, 214), lstNavigate, Caption("Layout:", 430, 240), lstLayout,
                Caption("Start page:", 430, 266), spnStartPage, Caption("Magnification:", 430, 292), lstMagnify,
                btnOK, btnCancel });
            Controls.AddRange(m_Permissions.ToArray());

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(642, 465);
            IconOptions.ShowIcon = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SetupDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "PDF Setup";
        }
    }
}
