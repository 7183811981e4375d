/*
 * Shows the connector settings in one form and lets the user pick an exporter for each output
 * kind. The constructor fills every type list with exporter instances and loads the current
 * FolderSettings into the controls. The Setup buttons run a chosen exporter's own setup against a
 * working copy of the stored exporter settings. OK copies the controls back into the
 * FolderSettings object and replaces the caller's exporter settings with the working copy, while
 * Cancel leaves both untouched. The activation code is the exception: it is saved as soon as its
 * own dialog is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CB_Folder.CB_Exporter;
using CB_Folder.CB_Exporter.Image;
using CB_Folder.CB_Exporter.Image.JPG;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder.CB_Exporter.Image.TIF;
using CB_Folder.CB_Exporter.Index.Batch;
using CB_Folder.CB_Exporter.Index.Batch.Custom;
using CB_Folder.CB_Exporter.Index.Batch.TXT;
using CB_Folder.CB_Exporter.Index.Batch.XML;
using CB_Folder.CB_Exporter.Index.BatchTrigger;
using CB_Folder.CB_Exporter.Index.BatchTrigger.XML;
using CB_Folder.CB_Exporter.Index.Document;
using CB_Folder.CB_Exporter.Index.Document.Custom;
using CB_Folder.CB_Exporter.Index.Document.TXT;
using CB_Folder.CB_Exporter.Index.Document.XML;
using CB_Folder.CB_Exporter.Index.Text;
using CB_Folder.CB_Exporter.Index.Text.TXT;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using GALRANIA.Common.Forms;
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3.Dialogs
{
    /// <summary>
    /// The connector's setup window. It works on a copy of the exporter settings and writes
    /// everything back only on OK.
    /// </summary>
    internal class SetupDialog : XtraForm
    {
        /// <summary>
        /// The caller's settings object, changed in place only by btnOK_Click.
        /// </summary>
        private readonly FolderSettings m_Settings;
        /// <summary>
        /// This field, m_Job and the next three are kept only to pass to an exporter's Setup in
        /// SetupType.
        /// </summary>
        private readonly IList<IExporter> m_Exporters;
        private readonly IJob m_Job;
        private readonly List<string> m_IndexFieldNames;
        private readonly IDictionary<string, string> m_ReleaseData;
        private readonly IApplication m_LicenseData;
        /// <summary>
        /// The caller's settings dictionary, keyed by exporter id; it is cleared and refilled only
        /// on OK.
        /// </summary>
        private readonly IDictionary<Guid, byte[]> m_ExporterSettings;
        /// <summary>
        /// SetupType reads and writes this copy. Its byte arrays are shared with the caller's
        /// dictionary at first, but Utilities.Serialize stores a fresh array under the id rather
        /// than changing the old one, so the caller's data stays as it was until OK.
        /// </summary>
        private readonly Dictionary<Guid, byte[]> m_WorkingSettings;

        /// <summary>
        /// The controls form rows for image files, batch trigger, batch index, document index and
        /// full text, each with a create check box, a type list, a file name box and, on some rows,
        /// a level list and a Setup button.
        /// </summary>
        private LabelControl lblExportFolder;
        private TextEdit txtExportFolder;
        private LabelControl lblBackupFolder;
        private TextEdit txtBackupFolder;
        private LabelControl lblLevel;
        private LabelControl lblType;
        private LabelControl lblName;
        private CheckEdit chkImageFileCreate;
        private ComboBoxEdit lstImageFileLevel;
        private ComboBoxEdit lstImageFileType;
        private SimpleButton btnImageFileSetup;
        private TextEdit txtImageFileName;
        private CheckEdit chkBatchTriggerCreate;
        private ComboBoxEdit lstBatchTriggerType;
        private TextEdit txtBatchTriggerName;
        private CheckEdit chkBatchIndexCreate;
        private ComboBoxEdit lstBatchIndexType;
        private SimpleButton btnBatchIndexSetup;
        private TextEdit txtBatchIndexName;
        private CheckEdit chkDocumentIndexCreate;
        private ComboBoxEdit lstDocumentIndexType;
        private SimpleButton btnDocumentIndexSetup;
        private TextEdit txtDocumentIndexName;
        private CheckEdit chkFullTextCreate;
        private ComboBoxEdit lstFullTextLevel;
        private ComboBoxEdit lstFullTextType;
        private TextEdit txtFullTextName;
        private SimpleButton btnActivate;
        private SimpleButton btnHelp;
        private SimpleButton btnOK;
        private SimpleButton btnCancel;

        internal SetupDialog(FolderSettings settings, IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData, IDictionary<Guid, byte[]> exporterSettings)
        {
            // Runs first so that the controls exist and the SelectedIndexChanged handlers are
            // attached before the values below are loaded.
            InitializeComponent();

            m_Settings = settings;
            m_Exporters = exporters;
            m_Job = job;
            m_ReleaseData = releaseData;
            m_LicenseData = licenseData;
            m_ExporterSettings = exporterSettings;
            // Copies the dictionary's entries, not the byte arrays themselves.
            m_WorkingSettings = new Dictionary<Guid, byte[]>(exporterSettings);

            m_IndexFieldNames = new List<string>();
            // A job without index fields gives an empty label list.
            if (job.IndexFields != null)
            {
                foreach (IIndexField indexField in job.IndexFields)
                {
                    m_IndexFieldNames.Add(indexField.Label);
                }
            }

            // The same exporters as ExportConnector.StartRelease, each listed where its kind fits
            ICBExporter[] all =
            {
                new ExporterImagePdf(), new ExporterImagePdfStd(), new ExporterImageTif(), new ExporterImageJpg(),
                new ExporterIndexBatchTriggerXml(),
                new ExporterIndexBatchTxt(), new ExporterIndexBatchXml(), new ExporterIndexBatchCustom(),
                new ExporterIndexDocumentTxt(), new ExporterIndexDocumentXml(), new ExporterIndexDocumentCustom(),
                new ExporterTextTxt()
            };
            // Each test is a separate if, so an exporter implementing several kinds would appear
            // in each matching list; the lists hold the instances themselves and show their
            // ToString text.
            foreach (ICBExporter exporter in all)
            {
                if (exporter is ICBExporterImage)
                {
                    lstImageFileType.Properties.Items.Add(exporter);
                }
                if (exporter is ICBExporterIndexBatchTrigger)
                {
                    lstBatchTriggerType.Properties.Items.Add(exporter);
                }
                if (exporter is ICBExporterIndexBatch)
                {
                    lstBatchIndexType.Properties.Items.Add(exporter);
                }
                if (exporter is ICBExporterIndexDocument)
                {
                    lstDocumentIndexType.Properties.Items.Add(exporter);
                }
                if (exporter is ICBExporterText)
                {
                    lstFullTextType.Properties.Items.Add(exporter);
                }
            }
            // The level lists hold the enum values, so their selection can be cast straight back
            // in btnOK_Click and SetupType.
            lstImageFileLevel.Properties.Items.AddRange(Enum.GetValues(typeof(FolderSettings.ImageLevel)));
            lstFullTextLevel.Properties.Items.AddRange(Enum.GetValues(typeof(FolderSettings.FullTextLevel)));

            txtExportFolder.Text = settings.ExportFolder;
            chkImageFileCreate.Checked = settings.ImageFileCreate;
            lstImageFileLevel.SelectedItem = settings.ImageFileLevel;
            // Setting a type selection raises SelectedIndexChanged, which enables the Setup button
            // when the loaded exporter is customizable.
            SelectType(lstImageFileType, settings.ImageFileType);
            txtImageFileName.Text = settings.ImageFileName;
            txtBackupFolder.Text = settings.BackupFolder;
            chkBatchTriggerCreate.Checked = settings.BatchTriggerCreate;
            SelectType(lstBatchTriggerType, settings.BatchTriggerFileType);
            txtBatchTriggerName.Text = settings.BatchTriggerFileName;
            chkBatchIndexCreate.Checked = settings.BatchIndexCreate;
            SelectType(lstBatchIndexType, settings.BatchIndexFileType);
            txtBatchIndexName.Text = settings.BatchIndexFileName;
            chkDocumentIndexCreate.Checked = settings.DocumentIndexCreate;
            SelectType(lstDocumentIndexType, settings.DocumentIndexFileType);
            txtDocumentIndexName.Text = settings.DocumentIndexFileName;
            chkFullTextCreate.Checked = settings.FullTextCreate;
            lstFullTextLevel.SelectedItem = settings.FullTextFileLevel;
            SelectType(lstFullTextType, settings.FullTextFileType);
            txtFullTextName.Text = settings.FullTextFileName;
        }

        /// <summary>
        /// Selects the exporter with this id; an unknown id leaves nothing selected.
        /// </summary>
        private static void SelectType(ComboBoxEdit list, Guid id)
        {
            foreach (ICBExporter exporter in list.Items)
            {
                // Ids are compared with Guid equality, and the first match wins.
                if (id == exporter.Id)
                {
                    list.SelectedItem = exporter;
                    break;
                }
            }
        }

        /// <summary>
        /// The selected exporter's id, Guid.Empty when nothing is selected.
        /// </summary>
        private static Guid SelectedType(ComboBoxEdit list)
        {
            ICBExporter exporter = (ICBExporter)list.SelectedItem;
            // Guid.Empty is what gets stored for a kind with no selection, for example when the
            // saved id matched no exporter in SelectType.
            return (null != exporter) ? exporter.Id : Guid.Empty;
        }

        private static bool IsCustomizable(ComboBoxEdit list)
        {
            ICBExporter exporter = (ICBExporter)list.SelectedItem;
            // No selection counts as not customizable, which keeps the Setup button disabled.
            return (null != exporter) && exporter.IsCustomizable;
        }

        /// <summary>
        /// Runs the selected exporter's own setup on its settings in the working copy.
        /// </summary>
        private void SetupType(ComboBoxEdit list)
        {
            ICBExporter exporter = (ICBExporter)list.SelectedItem;
            // Loading from the working copy first makes the instance start from the last saved or
            // edited settings rather than from whatever it held before.
            CB_Folder.CB_Exporter.Utilities.Deserialize(exporter, m_WorkingSettings);
            // The image level is passed whichever row's button was pressed, and unboxing it needs
            // a level to be selected.
            exporter.Setup(m_Exporters, m_Job, m_IndexFieldNames, m_ReleaseData, m_LicenseData, (FolderSettings.ImageLevel)lstImageFileLevel.SelectedItem);
            // Written back at once, so a later Setup on the same exporter, or OK, sees the edit.
            CB_Folder.CB_Exporter.Utilities.Serialize(exporter, m_WorkingSettings);
        }

        private void lstImageFileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the image, batch index and document index rows have Setup buttons, and each is
            // enabled from its own list.
            btnImageFileSetup.Enabled = IsCustomizable(lstImageFileType);
        }

        private void lstBatchIndexType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnBatchIndexSetup.Enabled = IsCustomizable(lstBatchIndexType);
        }

        private void lstDocumentIndexType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnDocumentIndexSetup.Enabled = IsCustomizable(lstDocumentIndexType);
        }

        private void btnImageFileSetup_Click(object sender, EventArgs e)
        {
            SetupType(lstImageFileType);
        }

        private void btnBatchIndexSetup_Click(object sender, EventArgs e)
        {
            SetupType(lstBatchIndexType);
        }

        private void btnDocumentIndexSetup_Click(object sender, EventArgs e)
        {
            SetupType(lstDocumentIndexType);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // The activation code lives in the shared connector settings, not in FolderSettings.
            ExportConnectorSettings activation = ExportConnectorSettings.Instance;
            using (InputDialog dlg = new InputDialog("Activate", "Activation code:", activation.ActivationCode))
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    activation.ActivationCode = dlg.Value;
                    // Saved at once, so Cancel on the setup window does not undo it.
                    activation.Save();
                }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Process.Start hands the address to the shell, which opens it with the default
            // handler.
            System.Diagnostics.Process.Start("http://vendor.example/folder/folder-help");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_Settings.ExportFolder = txtExportFolder.Text;
            m_Settings.ImageFileCreate = chkImageFileCreate.Checked;
            // Unboxing the level selections requires each level list to have an item selected.
            m_Settings.ImageFileLevel = (FolderSettings.ImageLevel)lstImageFileLevel.SelectedItem;
            m_Settings.ImageFileType = SelectedType(lstImageFileType);
            m_Settings.ImageFileName = txtImageFileName.Text;
            m_Settings.BackupFolder = txtBackupFolder.Text;
            m_Settings.BatchTriggerCreate = chkBatchTriggerCreate.Checked;
            m_Settings.BatchTriggerFileType = SelectedType(lstBatchTriggerType);
            m_Settings.BatchTriggerFileName = txtBatchTriggerName.Text;
            m_Settings.BatchIndexCreate = chkBatchIndexCreate.Checked;
            m_Settings.BatchIndexFileType = SelectedType(lstBatchIndexType);
            m_Settings.BatchIndexFileName = txtBatchIndexName.Text;
            m_Settings.DocumentIndexCreate = chkDocumentIndexCreate.Checked;
            m_Settings.DocumentIndexFileType = SelectedType(lstDocumentIndexType);
            m_Settings.DocumentIndexFileName = txtDocumentIndexName.Text;
            m_Settings.FullTextCreate = chkFullTextCreate.Checked;
            m_Settings.FullTextFileLevel = (FolderSettings.FullTextLevel)lstFullTextLevel.SelectedItem;
            m_Settings.FullTextFileType = SelectedType(lstFullTextType);
            m_Settings.FullTextFileName = txtFullTextName.Text;

            // Clearing and refilling keeps the caller's dictionary object, so every holder of that
            // reference sees the new settings.
            m_ExporterSettings.Clear();
            foreach (KeyValuePair<Guid, byte[]> item in m_WorkingSettings)
            {
                m_ExporterSettings.Add(item);
            }
            // btnOK has no DialogResult of its own, so setting it here is what closes the modal
            // form with OK; Cancel closes through btnCancel's DialogResult and skips all of this.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Lays out the form: labels over the Level, Type and Name columns, a row per output every
        /// 28 pixels, and pick-only type and level lists. The Setup buttons start disabled until a
        /// customizable type is selected, and Enter and Esc are bound to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblExportFolder = new LabelControl();
            this.txtExportFolder = new TextEdit();
            this.lblBackupFolder = new LabelControl();
            this.txtBackupFolder = new TextEdit();
            this.lblLevel = new LabelControl();
            this.lblType = new LabelControl();
            this.lblName = new LabelControl();
            this.chkImageFileCreate = new CheckEdit();
            this.lstImageFileLevel = new ComboBoxEdit();
            this.lstImageFileType = new ComboBoxEdit();
            this.btnImageFileSetup = new SimpleButton();
            this.txtImageFileName = new TextEdit();
            this.chkBatchTriggerCreate = new CheckEdit();
            this.lstBatchTriggerType = new ComboBoxEdit();
            this.txtBatchTriggerName = new TextEdit();
            this.chkBatchIndexCreate = new CheckEdit();
            this.lstBatchIndexType = new ComboBoxEdit();
            this.btnBatchIndexSetup = new SimpleButton();
            this.txtBatchIndexName = new TextEdit();
            this.chkDocumentIndexCreate = new CheckEdit();
            this.lstDocumentIndexType = new ComboBoxEdit();
            this.btnDocumentIndexSetup = new SimpleButton();
            this.txtDocumentIndexName = new TextEdit();
            this.chkFullTextCreate = new CheckEdit();
            this.lstFullTextLevel = new ComboBoxEdit();
            this.lstFullTextType = new ComboBoxEdit();
            this.txtFullTextName = new TextEdit();
            this.btnActivate = new SimpleButton();
            this.btnHelp = new SimpleButton();
            this.btnOK = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.SuspendLayout();

            this.lblExportFolder.Location = new Point(12, 15);
            this.lblExportFolder.Name = "lblExportFolder";
            this.lblExportFolder.Text = "Export folder:";

            this.txtExportFolder.Location = new Point(115, 12);
            this.txtExportFolder.Name = "txtExportFolder";
            this.txtExportFolder.Size = new Size(753, 20);

            this.lblBackupFolder.Location = new Point(12, 41);
            this.lblBackupFolder.Name = "lblBackupFolder";
            this.lblBackupFolder.Text = "Backup folder:";

            this.txtBackupFolder.Location = new Point(115, 38);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.Size = new Size(753, 20);

            this.lblLevel.Location = new Point(150, 70);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Text = "Level";

            this.lblType.Location = new Point(280, 70);
            this.lblType.Name = "lblType";
            this.lblType.Text = "Type";

            this.lblName.Location = new Point(570, 70);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name";

            this.chkImageFileCreate.Location = new Point(12, 90);
            this.chkImageFileCreate.Name = "chkImageFileCreate";
            this.chkImageFileCreate.Size = new Size(130, 20);
            this.chkImageFileCreate.Text = "Image files";

            this.lstImageFileLevel.Location = new Point(150, 90);
            this.lstImageFileLevel.Name = "lstImageFileLevel";
            this.lstImageFileLevel.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            this.lstImageFileType.Location = new Point(280, 90);
            this.lstImageFileType.Name = "lstImageFileType";
            this.lstImageFileType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.lstImageFileType.Size = new Size(200, 20);
            this.lstImageFileType.SelectedIndexChanged += new EventHandler(this.lstImageFileType_SelectedIndexChanged);

            this.btnImageFileSetup.Enabled = false;
            this.btnImageFileSetup.Location = new Point(486, 89);
            this.btnImageFileSetup.Name = "btnImageFileSetup";
            this.btnImageFileSetup.Text = "Set&up...";
            this.btnImageFileSetup.Click += new EventHandler(this.btnImageFileSetup_Click);

            this.txtImageFileName.Location = new Point(570, 90);
            this.txtImageFileName.Name = "txtImageFileName";
            this.txtImageFileName.Size = new Size(298, 20);

            this.chkBatchTriggerCreate.Location = new Point(12, 118);
            this.chkBatchTriggerCreate.Name = "chkBatchTriggerCreate";
            this.chkBatchTriggerCreate.Size = new Size(130, 20);
            this.chkBatchTriggerCreate.Text = "Batch trigger file";

            this.lstBatchTriggerType.Location = new Point(280, 118);
            this.lstBatchTriggerType.Name = "lstBatchTriggerType";
            this.lstBatchTriggerType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.lstBatchTriggerType.Size = new Size(281, 20);

            this.txtBatchTriggerName.Location = new Point(570, 118);
            this.txtBatchTriggerName.Name = "txtBatchTriggerName";
            this.txtBatchTriggerName.Size = new Size(298, 20);

            this.chkBatchIndexCreate.Location = new Point(12, 146);
            this.chkBatchIndexCreate.Name = "chkBatchIndexCreate";
            this.chkBatchIndexCreate.Size = new Size(130, 20);
            this.chkBatchIndexCreate.Text = "Batch index file";

            this.lstBatchIndexType.Location = new Point(280, 146);
            this.lstBatchIndexType.Name = "lstBatchIndexType";
            this.lstBatchIndexType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.lstBatchIndexType.Size = new Size(200, 20);
            this.lstBatchIndexType.SelectedIndexChanged += new EventHandler(this.lstBatchIndexType_SelectedIndexChanged);

            this.btnBatchIndexSetup.Enabled = false;
            this.btnBatchIndexSetup.Location = new Point(486, 145);
            this.btnBatchIndexSetup.Name = "btnBatchIndexSetup";
            this.btnBatchIndexSetup.Text = "Set&up...";
            this.btnBatchIndexSetup.Click += new EventHandler(this.btnBatchIndexSetup_Click);

            this.txtBatchIndexName.Location = new Point(570, 146);
            this.txtBatchIndexName.Name = "txtBatchIndexName";
            this.txtBatchIndexName.Size = new Size(298, 20);

            this.chkDocumentIndexCreate.Location = new Point(12, 174);
            this.chkDocumentIndexCreate.Name = "chkDocumentIndexCreate";
            this.chkDocumentIndexCreate.Size = new Size(130, 20);
            this.chkDocumentIndexCreate.Text = "Document index file";

            this.lstDocumentIndexType.Location = new Point(280, 174);
            this.lstDocumentIndexType.Name = "lstDocumentIndexType";
            this.lstDocumentIndexType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.lstDocumentIndexType.Size = new Size(200, 20);
            this.lstDocumentIndexType.SelectedIndexChanged += new EventHandler(this.lstDocumentIndexType_SelectedIndexChanged);

            this.btnDocumentIndexSetup.Enabled = false;
            this.btnDocumentIndexSetup.Location = new Point(486, 173);
            this.btnDocumentIndexSetup.Name = "btnDocumentIndexSetup";
            this.btnDocumentIndexSetup.Text = "Set&up...";
            this.btnDocumentIndexSetup.Click += new EventHandler(this.btnDocumentIndexSetup_Click);

            this.txtDocumentIndexName.Location = new Point(570, 174);
            this.txtDocumentIndexName.Name = "txtDocumentIndexName";
            this.txtDocumentIndexName.Size = new Size(298, 20);

            this.chkFullTextCreate.Location = new Point(12, 202);
            this.chkFullTextCreate.Name = "chkFullTextCreate";
            this.chkFullTextCreate.Size = new Size(130, 20);
            this.chkFullTextCreate.Text = "Full text files";

            this.lstFullTextLevel.Location = new Point(150, 202);
            this.lstFullTextLevel.Name = "lstFullTextLevel";
            this.lstFullTextLevel.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            this.lstFullTextType.Location = new Point(280, 202);
            this.lstFullTextType.Name = "lstFullTextType";
            this.lstFullTextType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.lstFullTextType.Size = new Size(281, 20);

            this.txtFullTextName.Location = new Point(570, 202);
            this.txtFullTextName.Name = "txtFullTextName";
            this.txtFullTextName.Size = new Size(298, 20);

            this.btnActivate.Location = new Point(12, 240);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new Size(90, 23);
            this.btnActivate.Text = "&Activate...";
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);

            this.btnHelp.Location = new Point(615, 240);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Text = "&Help...";
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);

            this.btnOK.Location = new Point(704, 240);
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(793, 240);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(880, 275);
            this.Controls.Add(this.lblExportFolder);
            this.Controls.Add(this.txtExportFolder);
            this.Controls.Add(this.lblBackupFolder);
            this.Controls.Add(this.txtBackupFolder);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.chkImageFileCreate);
            this.Controls.Add(this.lstImageFileLevel);
            this.Controls.Add(this.lstImageFileType);
            this.Controls.Add(this.btnImageFileSetup);
            this.Controls.Add(this.txtImageFileName);
            this.Controls.Add(this.chkBatchTriggerCreate);
            this.Controls.Add(this.lstBatchTriggerType);
            this.Controls.Add(this.txtBatchTriggerName);
            this.Controls.Add(this.chkBatchIndexCreate);
            this.Controls.Add(this.lstBatchIndexType);
            this.Controls.Add(this.btnBatchIndexSetup);
            this.Controls.Add(this.txtBatchIndexName);
            this.Controls.Add(this.chkDocumentIndexCreate);
            this.Controls.Add(this.lstDocumentIndexType);
            this.Controls.Add(this.btnDocumentIndexSetup);
            this.Controls.Add(this.txtDocumentIndexName);
            this.Controls.Add(this.chkFullTextCreate);
            this.Controls.Add(this.lstFullTextLevel);
            this.Controls.Add(this.lstFullTextType);
            this.Controls.Add(this.txtFullTextName);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Folder Setup";
            this.ResumeLayout(false);
        }
    }
}
