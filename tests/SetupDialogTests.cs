/*
 * Drives the folder connector's setup dialog with TestHost.WhenShown callbacks that act on each
 * form as it opens. A WhenShown call inside a callback handles the next dialog that form opens, so
 * it must be registered before the click that opens it. Results are compared as serialized bytes,
 * which covers every persisted field at once. The last test checks that an activation code entered
 * in the dialog persists, and that a later release is stopped once its message box is cancelled.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CB_Folder.CB_Exporter;
using CB_Folder.CB_Exporter.Image.JPG;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder.CB_Exporter.Index.Batch.Custom;
using CB_Folder.CB_Exporter.Index.Batch.XML;
using CB_Folder.CB_Exporter.Index.Document.Custom;
using CB_Folder_3._3;
using GALRANIA.Common;
using GALRANIA.Common.PdfLib;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class SetupDialogTests
    {
        /// <summary>
        /// The settings are serialized with a Serializer over a memory stream, so two settings
        /// compare equal here exactly when every persisted field matches.
        /// </summary>
        private static byte[] Bytes(FolderSettings settings)
        {
            using (MemoryStream output = new MemoryStream())
            {
                settings.Serialize(new Serializer(output));
                return output.ToArray();
            }
        }

        private static void Select(Form form, string name, Guid id)
        {
            ComboBox list = TestHost.Find<ComboBox>(form, name);
            // Single requires exactly one list entry with the id and throws otherwise.
            list.SelectedItem = list.Items.Cast<ICBExporter>().Single(e => e.Id == id);
        }

        private static void Click(Form form, string name)
        {
            TestHost.Find<Button>(form, name).PerformClick();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OkWritesEveryFieldCancelNone(bool ok)
        {
            FolderSettings settings = TestHost.Settings(TestHost.NewFolder());
            // Each settings object gets its own new folder, so on cancel the expected export
            // folder has to be copied from the original.
            FolderSettings expected = TestHost.Settings(TestHost.NewFolder());
            if (ok)
            {
                expected.ExportFolder = "/out";
                expected.ImageFileCreate = false;
                expected.ImageFileLevel = FolderSettings.ImageLevel.Page;
                expected.ImageFileType = new ExporterImageJpg().Id;
                expected.ImageFileName = "\"i\"";
                expected.BackupFolder = "/backup";
                expected.BatchTriggerCreate = true;
                expected.BatchTriggerFileName = "\"t\"";
                expected.BatchIndexCreate = true;
                expected.BatchIndexFileType = new ExporterIndexBatchXml().Id;
                expected.BatchIndexFileName = "\"b\"";
                expected.DocumentIndexCreate = true;
                expected.DocumentIndexFileType = new ExporterIndexDocumentCustom().Id;
                expected.DocumentIndexFileName = "\"d\"";
                expected.FullTextCreate = true;
                expected.FullTextFileLevel = FolderSettings.FullTextLevel.Page;
                expected.FullTextFileName = "\"f\"";
            }
            else
            {
                expected.ExportFolder = settings.ExportFolder;
            }

            TestHost.WhenShown(form =>
            {
                TestHost.Find<TextBox>(form, "txtExportFolder").Text = "/out";
                TestHost.Find<CheckBox>(form, "chkImageFileCreate").Checked = false;
                TestHost.Find<ComboBox>(form, "lstImageFileLevel").SelectedItem = FolderSettings.ImageLevel.Page;
                Select(form, "lstImageFileType", new ExporterImageJpg().Id);
                TestHost.Find<TextBox>(form, "txtImageFileName").Text = "\"i\"";
                TestHost.Find<TextBox>(form, "txtBackupFolder").Text = "/backup";
                TestHost.Find<CheckBox>(form, "chkBatchTriggerCreate").Checked = true;
                TestHost.Find<TextBox>(form, "txtBatchTriggerName").Text = "\"t\"";
                TestHost.Find<CheckBox>(form, "chkBatchIndexCreate").Checked = true;
                Select(form, "lstBatchIndexType", new ExporterIndexBatchXml().Id);
                TestHost.Find<TextBox>(form, "txtBatchIndexName").Text = "\"b\"";
                TestHost.Find<CheckBox>(form, "chkDocumentIndexCreate").Checked = true;
                Select(form, "lstDocumentIndexType", new ExporterIndexDocumentCustom().Id);
                TestHost.Find<TextBox>(form, "txtDocumentIndexName").Text = "\"d\"";
                TestHost.Find<CheckBox>(form, "chkFullTextCreate").Checked = true;
                TestHost.Find<ComboBox>(form, "lstFullTextLevel").SelectedItem = FolderSettings.FullTextLevel.Page;
                TestHost.Find<TextBox>(form, "txtFullTextName").Text = "\"f\"";
                Click(form, ok ? "btnOK" : "btnCancel");
            });
            // Setup opens the dialog, and the callback above runs against it before Setup returns
            // its result.
            FolderSettings result = TestHost.Setup(settings, TestHost.SampleBatch);

            Assert.Equal(Bytes(expected), Bytes(result));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TypeSetupRunsOnWorkingCopy(bool ok)
        {
            Guid custom = new ExporterIndexBatchCustom().Id, std = new ExporterImagePdfStd().Id;
            bool jpgSetup = true, customSetup = false, flavourSetup = true;
            FolderSettings settings = TestHost.Settings(TestHost.NewFolder());
            using (MemoryStream output = new MemoryStream())
            {
                // Stored standard-PDF settings with an empty flavour, so a changed flavour shows
                // whether the sub-dialog's edit was kept.
                SettingsStd.Serialize(output, new PdfSettings { Flavour = Guid.Empty });
                settings.ExporterSettings[std] = output.ToArray();
            }
            TestHost.WhenShown(form =>
            {
                Select(form, "lstImageFileType", new ExporterImageJpg().Id);
                // JPG is expected to have no setup, so its button must be disabled.
                jpgSetup = TestHost.Find<Button>(form, "btnImageFileSetup").Enabled;
                Select(form, "lstImageFileType", std);
                // This callback is registered before btnImageFileSetup is clicked, so it handles
                // the PDF dialog that click opens.
                TestHost.WhenShown(pdf =>
                {
                    flavourSetup = TestHost.Find<Button>(pdf, "btnFileType").Enabled;
                    TestHost.Find<ComboBox>(pdf, "lstFlavour").SelectedIndex = 1;
                    pdf.AcceptButton.PerformClick();
                });
                Click(form, "btnImageFileSetup");
                Select(form, "lstBatchIndexType", custom);
                customSetup = TestHost.Find<Button>(form, "btnBatchIndexSetup").Enabled;
                // Accepts the input dialog opened by the custom batch index setup.
                TestHost.WhenShown(input => input.AcceptButton.PerformClick());
                Click(form, "btnBatchIndexSetup");
                Click(form, ok ? "btnOK" : "btnCancel");
            });
            FolderSettings result = TestHost.Setup(settings, TestHost.SampleBatch);

            Assert.False(jpgSetup);
            Assert.False(flavourSetup);
            Assert.True(customSetup);
            // Type setups edit a working copy: the custom settings exist only after OK, and on
            // cancel the stored settings lack them.
            Assert.Equal(ok, result.ExporterSettings.ContainsKey(custom));
            // On cancel both sides are Guid.Empty, so the flavour check applies only after OK,
            // where index 1 must be the ImageOnlyPdfA exporter's id.
            Assert.Equal(ok ? new ExporterImageImageOnlyPdfA().Id : Guid.Empty,
                ok ? SettingsStd.Deserialize(new MemoryStream(result.ExporterSettings[std])).Flavour : Guid.Empty);
        }

        [Fact]
        public void ActivateStoresCodeReleaseStaysDemo()
        {
            try
            {
                TestHost.WhenShown(form =>
                {
                    // Registered before btnActivate is clicked so it fills in and accepts the code
                    // input dialog.
                    TestHost.WhenShown(input =>
                    {
                        TestHost.Find<TextBox>(input, "txtValue").Text = "CODE-1";
                        input.AcceptButton.PerformClick();
                    });
                    Click(form, "btnActivate");
                    Click(form, "btnCancel");
                });
                TestHost.Setup(TestHost.Settings(TestHost.NewFolder()), TestHost.SampleBatch);
                // Recreating the settings instance and still reading CODE-1 shows the code
                // outlasted the dialog, even though it was closed with Cancel.
                ExportConnectorSettings.CreateInstance("Folder", "", 0);
                Assert.Equal("CODE-1", ExportConnectorSettings.Instance.ActivationCode);

                FolderSettings settings = TestHost.Settings(TestHost.NewFolder());
                settings.ImageFileLevel = FolderSettings.ImageLevel.Page;
                settings.ImageFileType = new ExporterImageJpg().Id;
                // The message box shown during release is cancelled, and Release must then throw
                // with this exact message.
                TestHost.WhenShown(box => box.CancelButton.PerformClick());
                Exception error = Assert.Throws<Exception>(() => TestHost.Release(settings, TestHost.MakeBatch("B", 1)));
                Assert.Equal("Export cancelled by user.", error.Message);
            }
            finally
            {
                // The activation code is reset to empty and saved so that other tests do not run
                // with it.
                ExportConnectorSettings.CreateInstance("Folder", "", 0);
                ExportConnectorSettings.Instance.ActivationCode = string.Empty;
                ExportConnectorSettings.Instance.Save();
            }
        }
    }
}
