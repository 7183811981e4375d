/*
 * Releases small generated batches with image files on or off and checks the trigger, index and
 * full text files that come out: where they are written, how they are named and what text they
 * hold. Index types are chosen by the Guid constants set in the settings. The custom batch index
 * line is set up the way the setup dialog does it, by filling the exporter's window from a hook,
 * and its stored template is then used at release.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CB_Folder.CB_Exporter;
using CB_Folder.CB_Exporter.Index.Batch.Custom;
using CB_Folder_3._3;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    /// <summary>
    /// Batch trigger, batch index, document index and full text files, through the connector.
    /// </summary>
    public class IndexTextTests
    {
        private const string Txt = "9F61814D-478A-4594-847B-791632769F9E";
        private const string Xml = "2A7E4C90-5B1D-4E38-8F62-C0D9B3A5E416";
        private const string Custom = "5D3F8B27-C61A-4A09-9E74-1B2C6D8E0F53";
        private const string DocTxt = "755D19D0-6A10-4205-9EB8-87AB0006B0DB";
        private const string DocXml = "9B1E6D34-2F8A-4C57-A0D3-7E5F1C2B8A69";
        private const string DocCustom = "E4A82C15-9D3B-4F60-8B27-5C1A0E6D3F78";
        private const string Tif = "1C9B5F3A-7E2D-4A86-B054-3D8F6A2C1E97";
        /// <summary>
        /// Expected wherever an index line would name an image file while image files are off.
        /// </summary>
        private const string Note = "No image file name, because no image file is created.";

        /// <summary>Settings exporting into export; image files of type image at level, or none when image is null.
        /// Image file names keep the template's "\", as the connector passes them.</summary>
        private static FolderSettings Settings(string export, string image, FolderSettings.ImageLevel level)
        {
            FolderSettings settings = TestHost.Settings(export);
            settings.ImageFileCreate = null != image;
            // With image files off the TIF type is still set; only ImageFileCreate turns the files
            // off.
            settings.ImageFileType = new Guid(image ?? Tif);
            settings.ImageFileLevel = level;
            if (FolderSettings.ImageLevel.Batch == level)
            {
                // At batch level the name holds only the batch name, so every document shares
                // B.TIF.
                settings.ImageFileName = "<BatchName><FileTypeExtension>";
            }
            return settings;
        }

        [Fact]
        public void BatchTriggerSaysBatchExported()
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, null, FolderSettings.ImageLevel.Document);
            settings.BatchTriggerCreate = true;
            TestHost.Release(settings, TestHost.MakeBatch("B", 1, 2));

            // The trigger lies in the export folder itself, named after the batch with .XML, and
            // reports the batch name, its document count and the result.
            string trigger = File.ReadAllText(Path.Combine(export, "B.XML"));
            Assert.Contains("<BatchName>B</BatchName>", trigger);
            Assert.Contains("<DocumentCount>2</DocumentCount>", trigger);
            Assert.Contains("<Result>OK</Result>", trigger);
        }

        /// <summary>
        /// Level 0 puts both documents into one B.TIF and level 1 gives one TIF per document; the
        /// index lies in folder B, named B plus the extension of its type.
        /// </summary>
        [Theory]
        [InlineData(Txt, null, 1, ".TXT", new[] { Note, Note })]
        [InlineData(Xml, Tif, 0, ".XML", new[] { "B.TIF", "B.TIF" })]
        [InlineData(Custom, Tif, 1, ".TXT", new[] { "B\\00000001.TIF", "B\\00000002.TIF" })]
        public void BatchIndexListsEveryDocument(string type, string image, int level, string extension, string[] imageFiles)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, image, (FolderSettings.ImageLevel)level);
            settings.BatchIndexCreate = true;
            settings.BatchIndexFileType = new Guid(type);
            TestHost.Release(settings, TestHost.MakeBatch("B", 1, 2));

            // Each document must appear as Doc plus its number, together with its image file or
            // Note.
            string index = File.ReadAllText(Path.Combine(export, "B", "B" + extension));
            for (int n = 1; n <= 2; n++)
            {
                Assert.Contains("Doc" + n, index);
                Assert.Contains(Note == imageFiles[n - 1] ? Note : Path.Combine(export, imageFiles[n - 1]), index);
            }
        }

        [Theory]
        [InlineData(DocTxt, null, ".TXT")]
        [InlineData(DocXml, Tif, ".XML")]
        [InlineData(DocCustom, null, ".TXT")]
        public void DocumentIndexFilePerDocument(string type, string image, string extension)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, image, FolderSettings.ImageLevel.Document);
            settings.DocumentIndexCreate = true;
            settings.DocumentIndexFileType = new Guid(type);
            TestHost.Release(settings, TestHost.MakeBatch("B", 1, 2));

            for (int n = 1; n <= 2; n++)
            {
                // One index file per document in folder B, named by the 8-digit document number
                // and the type's extension: documents 1 and 2 give 00000001 and 00000002.
                string index = File.ReadAllText(Path.Combine(export, "B", "0000000" + n + extension));
                Assert.Contains("Doc" + n, index);
                // With TIF images on, the document's line names its own image file.
                Assert.Contains(null == image ? Note : Path.Combine(export, "B\\0000000" + n + ".TIF"), index);
            }
        }

        [Fact]
        public void NoDocumentIndexAtBatchImageLevel()
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, Tif, FolderSettings.ImageLevel.Batch);
            settings.DocumentIndexCreate = true;
            TestHost.Release(settings, TestHost.MakeBatch("B", 1, 2));

            // At batch image level no document index is written even when asked for: only B.TIF
            // exists, with no B folder.
            Assert.Equal(new[] { "B.TIF" }, TestHost.Files(export));
        }

        /// <summary>
        /// Level 0 writes one text file per document and level 1 one per page, so the sample's
        /// documents of 2 and 1 pages give 2 or 3 files, numbered from 0001 by document or by page
        /// within the batch.
        /// </summary>
        [Theory]
        [InlineData(0, "<DocNumberWithZero[4]>", new[] { "INVOICE 1001|Hello World|Delivery Note|Blue Harbour", "Contract 2002|Green Valley" })]
        [InlineData(1, "<BatchPageNumberWithZero[4]>", new[] { "INVOICE 1001|Hello World", "Delivery Note|Blue Harbour", "Contract 2002|Green Valley" })]
        public void FullTextHoldsRecognisedText(int level, string name, string[] texts)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, null, FolderSettings.ImageLevel.Document);
            settings.FullTextCreate = true;
            settings.FullTextFileLevel = (FolderSettings.FullTextLevel)level;
            // The expected paths show that with image files off, <ImageFileExportFolder> resolves
            // to the export folder itself.
            settings.FullTextFileName = "<ImageFileExportFolder>\"/\"" + name + "<FileTypeExtension>";
            TestHost.Release(settings, TestHost.SampleBatch);

            Assert.Equal(texts.Length, TestHost.Files(export).Length);
            for (int i = 0; i < texts.Length; i++)
            {
                string text = File.ReadAllText(Path.Combine(export, (i + 1).ToString("D4") + ".TXT"));
                // The text comes from recognition, so only the words are checked, not the exact
                // layout.
                foreach (string words in texts[i].Split('|'))
                {
                    Assert.Contains(words, text);
                }
            }
        }

        /// <summary>
        /// Every value is quoted and a quote inside is doubled: Say "hi" becomes "Say ""hi""", a,b
        /// keeps its comma inside the quotes, and an empty value gives two quotes.
        /// </summary>
        [Theory]
        [InlineData("Say \"hi\"", "\"Say \"\"hi\"\"\"")]
        [InlineData("a,b", "\"a,b\"")]
        [InlineData("", "\"\"")]
        public void BatchTxtQuotesEveryValue(string value, string quoted)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, null, FolderSettings.ImageLevel.Document);
            settings.BatchIndexCreate = true;
            string batch = TestHost.MakeBatch("B", 1);
            // Replaces the document's index data with two fields, so the line ends with the Name
            // value and then C1.
            File.WriteAllLines(Path.Combine(batch, "Doc001", "index.txt"), new[] { "Name=" + value, "Code=C1" });
            TestHost.Release(settings, batch);

            // The line holds the document number, the page count, Note for the image file, then
            // each index value, all quoted and separated by commas.
            Assert.Equal(new[] { "\"1\",\"1\",\"" + Note + "\"," + quoted + ",\"C1\"" }, File.ReadAllLines(Path.Combine(export, "B", "B.TXT")));
        }

        /// <summary>
        /// The first template gives 1;2;C1;B;Note for a two-page document whose second index value
        /// is C1; the others (an unknown tag, an unclosed tag, no tag at all, an argument on
        /// BatchName) each fail.
        /// </summary>
        [Theory]
        [InlineData("<DocNumber>\";\"<PageCount>\";\"<IndexField[2]>\";\"<BatchName>\";\"<ImageFileName>", "1;2;C1;B;" + Note)]
        [InlineData("<Unknown>", null)]
        [InlineData("<DocNumber", null)]
        [InlineData("DocNumber", null)]
        [InlineData("<BatchName[1]>", null)]
        public void CustomLineFromStoredTemplate(string template, string line)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = Settings(export, null, FolderSettings.ImageLevel.Document);
            settings.BatchIndexCreate = true;
            settings.BatchIndexFileType = new Guid(Custom);
            // As the setup dialog does: the exporter's Setup asks for the template, its settings are stored.
            ExporterIndexBatchCustom custom = new ExporterIndexBatchCustom();
            // Once the dialog is shown, the hook fills its txtValue box and closes it with OK, as
            // a user would.
            TestHost.WhenShown(form =>
            {
                TestHost.Find<Control>(form, "txtValue").Text = template;
                form.DialogResult = DialogResult.OK;
            });
            // Setup with only null arguments is enough to show the dialog, and it accepts even the
            // invalid templates, which fail only at release.
            custom.Setup(null, null, null, null, null, FolderSettings.ImageLevel.Document);
            // Stores the exporter's state in the settings the release reads.
            Utilities.Serialize(custom, settings.ExporterSettings);
            string batch = TestHost.MakeBatch("B", 2);

            if (null == line)
            {
                Exception error = Assert.ThrowsAny<Exception>(() => TestHost.Release(settings, batch));
                // A bad template is reported against the first document.
                Assert.Contains("Document 1: Invalid index line template", error.Message);
            }
            else
            {
                TestHost.Release(settings, batch);
                Assert.Equal(new[] { line }, File.ReadAllLines(Path.Combine(export, "B", "B.TXT")));
            }
        }
    }
}
