/*
 * Modal dialog for picking the PDF output flavour. The constructor fills a combo box with Flavour
 * entries: built-in image-only ones plus installed exporters matched by id. It also collects the
 * job's index field labels. The caller sets and reads the chosen flavour through the Flavour
 * property and the Compliance field. The Setup button passes Compliance to the selected flavour's
 * own setup and copies the result back, so the value carries over between flavours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using GALRANIA.Common;
using static GALRANIA.Common.PdfLib.PdfWriter;
using static CB_Folder_3._3.FolderSettings;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    public class SetupStdDialog : DevExpress.XtraEditors.XtraForm
    {
        private readonly ImageLevel m_ImageLevel;
        /// <summary>
        /// Holds every flavour shown in lstFlavour, in the same order, so the Flavour setter can
        /// search it by id.
        /// </summary>
        private readonly List<Flavour> m_Flavour;
        private readonly ExporterImageImageOnlyPdfA m_PdfA;
        private readonly List<string> m_IndexFieldNames;
        private readonly List<string> m_IndexFieldValues;
        /// <summary>
        /// Read and written by btnFileType_Click around each flavour setup, so the caller can set
        /// it beforehand and read it after the dialog closes.
        /// </summary>
        internal Compliance Compliance;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.Utils.ToolTipController toolTipController;
        private DevExpress.XtraEditors.ComboBoxEdit lstFlavour;
        private DevExpress.XtraEditors.LabelControl lblFlavour;
        private DevExpress.XtraEditors.SimpleButton btnFileType;
        private DevExpress.XtraBars.BarManager barManagerForPopupMenu;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.SimpleButton btnHelp;

        internal Guid Flavour
        {
            get
            {
                // Guid.Empty stands for no selection.
                return (-1 != lstFlavour.SelectedIndex) ? ((Flavour)lstFlavour.SelectedItem).Id : Guid.Empty;
            }

            set
            {
                // Clearing first means an id that matches no flavour leaves nothing selected,
                // which also disables btnFileType through lstFlavour_SelectedIndexChanged.
                lstFlavour.SelectedIndex = -1;
                foreach (Flavour flavour in m_Flavour)
                {
                    if (value == flavour.Id)
                    {
                        lstFlavour.SelectedItem = flavour;
                        break;
                    }
                }
            }
        }

        internal SetupStdDialog(IEnumerable<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, ImageLevel imageLevel)
        {
            InitializeComponent();

            m_ImageLevel = imageLevel;
            m_Flavour = new List<Flavour>();

            // The two image-only flavours are offered only when Utilities.ExpressVer() is not
            // "3.1", and only then do the found exporters' labels get the suffix; otherwise they
            // read plain PDF and PDF/A.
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
            // Labels follow the id order: the first id gets PDF, and pdfLabel switches to PDF/A
            // after it whether or not a match was found. With both found and the suffix on, the
            // list reads PDF (Image Only), PDF/A (Image Only), PDF (OCR and Super Compression),
            // PDF/A (OCR and Super Compression).
            string pdfLabel = "PDF";
            foreach (Guid id in exporterIds)
            {
                foreach (IExporter exporter in exporters)
                {
                    if (exporter.Id.Equals(id))
                    {
                        // Only the first exporter with a matching id is taken for each id.
                        m_Flavour.Add(new Flavour(pdfLabel + tag, exporter as IExporterEx, job, releaseData));
                        break;
                    }
                }

                pdfLabel = "PDF/A";
            }

            // copy the flavours into the UI
            lstFlavour.Properties.Items.AddRange(m_Flavour);

            // setup the m_IndexFieldNames and m_IndexFieldValues for the uiOutputFileNameTemplate control
            m_IndexFieldNames = new List<string>();
            m_IndexFieldValues = new List<string>();
            // With no index fields, both lists stay empty.
            if (job.IndexFields != null)
            {
                foreach (IIndexField indexField in job.IndexFields)
                {
                    m_IndexFieldNames.Add(indexField.Label);
                    m_IndexFieldValues.Add("@" + indexField.Label);
                }
            }

            barManagerForPopupMenu.ForceLinkCreate();
        }

        private void SetupStdDialog_Load(object sender, EventArgs e)
        {
            // The width may grow up to the primary screen's width but never shrink below the
            // designed width, and the height is pinned to the designed height.
            MaximumSize = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width, Size.Height);
            MinimumSize = new System.Drawing.Size(Size.Width, Size.Height);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnFileType_Click(object sender, EventArgs e)
        {
            // The button is enabled only while the selected flavour is non-null and customizable,
            // as set in lstFlavour_SelectedIndexChanged.
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;
            flavour.Compliance = Compliance;
            flavour.Setup(false);
            // Copying the value back lets the next Setup, even on another flavour, start from what
            // was chosen here.
            Compliance = flavour.Compliance;
        }

        private void lstFlavour_SelectedIndexChanged(object sender, EventArgs e)
        {
            Flavour flavour = (Flavour)lstFlavour.SelectedItem;

            btnFileType.Enabled = (null != flavour) && flavour.IsCustomizable;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help page with the system's default handler.
            System.Diagnostics.Process.Start("http://vendor.example/folder/folder-help");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnFileType starts disabled until a customizable flavour is selected. Enter triggers
        /// btnOK and Escape triggers btnCancel, whose DialogResult closes the form without OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btnFileType = new DevExpress.XtraEditors.SimpleButton();
            this.lstFlavour = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblFlavour = new DevExpress.XtraEditors.LabelControl();
            this.barManagerForPopupMenu = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.lstFlavour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerForPopupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(208, 46);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 46);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // toolTipController
            // 
            this.toolTipController.AutoPopDelay = 20000;
            // 
            // btnFileType
            // 
            this.btnFileType.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnFileType.Enabled = false;
            this.btnFileType.Location = new System.Drawing.Point(297, 12);
            this.btnFileType.Name = "btnFileType";
            this.btnFileType.Size = new System.Drawing.Size(75, 23);
            this.btnFileType.TabIndex = 2;
            this.btnFileType.Text = "Set&up...";
            this.btnFileType.Click += new EventHandler(this.btnFileType_Click);
            // 
            // lstFlavour
            // 
            this.lstFlavour.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lstFlavour.Location = new System.Drawing.Point(75, 14);
            this.lstFlavour.Name = "lstFlavour";
            this.lstFlavour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lstFlavour.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.lstFlavour.Size = new System.Drawing.Size(208, 20);
            this.lstFlavour.TabIndex = 1;
            this.lstFlavour.SelectedIndexChanged += new EventHandler(this.lstFlavour_SelectedIndexChanged);
            // 
            // lblFlavour
            // 
            this.lblFlavour.Location = new System.Drawing.Point(12, 17);
            this.lblFlavour.Name = "lblFlavour";
            this.lblFlavour.Size = new System.Drawing.Size(38, 13);
            this.lblFlavour.TabIndex = 0;
            this.lblFlavour.Text = "Format:";
            // 
            // barManagerForPopupMenu
            // 
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlTop);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlBottom);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlLeft);
            this.barManagerForPopupMenu.DockControls.Add(this.barDockControlRight);
            this.barManagerForPopupMenu.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManagerForPopupMenu;
            this.barDockControlTop.Size = new System.Drawing.Size(384, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 81);
            this.barDockControlBottom.Manager = this.barManagerForPopupMenu;
            this.barDockControlBottom.Size = new System.Drawing.Size(384, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.barManagerForPopupMenu;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 81);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(384, 0);
            this.barDockControlRight.Manager = this.barManagerForPopupMenu;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 81);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnHelp.Location = new System.Drawing.Point(119, 46);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 3;
            this.btnHelp.Text = "&Help...";
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // SetupStdDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 81);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnFileType);
            this.Controls.Add(this.lblFlavour);
            this.Controls.Add(this.lstFlavour);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupStdDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "PDF Setup";
            this.Load += new EventHandler(this.SetupStdDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lstFlavour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerForPopupMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
