/*
 * Drives the connector end to end through the test host: a batch folder is released with given
 * settings, then the test checks the files written under the export folder or the message of the
 * exception thrown. The tests cover the default output names, the demonstration limits, name
 * templates with index fields, folder placeholders and the sequence counter, cleanup after a
 * failure, the entry points a multipage connector refuses, and the template evaluator called
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class ExportPipelineTests
    {
        [Fact]
        public void SampleBatchExportsWithTheDefaultSettings()
        {
            string export = TestHost.NewFolder();

            TestHost.Release(TestHost.Settings(export), TestHost.SampleBatch);

            // With the default settings each document becomes one PDF, named by its 8-digit
            // document number, inside a folder named after the batch.
            Assert.Equal(new[] { "SampleBatch/00000001.PDF", "SampleBatch/00000002.PDF" }, TestHost.Files(export));
        }

        /// <summary>
        /// Eleven one-page documents pass the 10-document limit; two documents of 51 pages stay
        /// under it but give 102 images, over 100.
        /// </summary>
        [Theory]
        [InlineData(11, 1)]
        [InlineData(2, 51)]
        public void BatchOverTheDemoLimitsIsRefused(int documents, int pages)
        {
            string export = TestHost.NewFolder();

            Exception exception = Assert.ThrowsAny<Exception>(() => TestHost.Release(TestHost.Settings(export),
                TestHost.MakeBatch("Big", Enumerable.Repeat(pages, documents).ToArray())));

            Assert.StartsWith("You are currently running in demonstration mode, only batches containing up to 10 documents or a total of 100 images", exception.Message);
            Assert.Contains("click 'Activate...'", exception.Message);
            // The refusal comes before any file is written.
            Assert.Empty(TestHost.Files(export));
        }

        [Fact]
        public void NamesFollowIndexFieldsFolderPlaceholdersAndTheSequenceCounter()
        {
            string export = TestHost.NewFolder();
            // The expected paths show that {@Customer} in the export folder is replaced by the
            // value of the Customer index field, ACME in the sample batch.
            FolderSettings settings = TestHost.Settings(Path.Combine(export, "{@Customer}"));
            // Quoted text is literal; <IndexField[2]> gives the second index value (1001 or 2002
            // in the sample) and <PageCount> the document's page count.
            settings.ImageFileName = @"<IndexField[2]>""-""<PageCount><SequenceCounter><FileTypeExtension>";

            // The second release into the same place finds the names taken, so <SequenceCounter>
            // adds _2; on the first release it adds nothing.
            TestHost.Release(settings, TestHost.SampleBatch);
            TestHost.Release(settings, TestHost.SampleBatch);

            Assert.Equal(new[] { "ACME/1001-2.PDF", "ACME/1001-2_2.PDF", "ACME/2002-1.PDF", "ACME/2002-1_2.PDF" }, TestHost.Files(export));
        }

        /// <summary>
        /// Each template is refused: text outside quotes, an unknown tag, &lt;PageNumber&gt; where
        /// the default settings write one file per document, and a bracket argument on a tag that
        /// takes none.
        /// </summary>
        [Theory]
        [InlineData(@"<BatchName>.PDF")]
        [InlineData(@"<BatchName><Unknown>")]
        [InlineData(@"<BatchName><PageNumber>")]
        [InlineData(@"<BatchName[1]>")]
        public void InvalidImageNameFailsTheDocument(string template)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = TestHost.Settings(export);
            settings.ImageFileName = template;

            Exception exception = Assert.ThrowsAny<Exception>(() => TestHost.Release(settings, TestHost.SampleBatch));

            // The message names the document the release failed on, here the first one.
            Assert.Equal("Document 1: Invalid image file name.", exception.Message);
        }

        [Fact]
        public void FailedReleaseRemovesWhatItCreatedAndTheTempFolder()
        {
            string export = TestHost.NewFolder();
            // Two one-page documents; the page of the second is overwritten with text, so the
            // failure comes on document 2.
            string batch = TestHost.MakeBatch("Broken", 1, 1);
            File.WriteAllText(Directory.GetFiles(Path.Combine(batch, "Doc002")).First(f => !f.EndsWith(".txt")), "not an image");
            FolderSettings settings = TestHost.Settings(Path.Combine(export, "Out"));
            // A batch index file is started as well, so the cleanup has to remove it too.
            settings.BatchIndexCreate = true;
            // Counts the temporary Folder_* folders beforehand, to check that the failed release
            // leaves none behind.
            int tempFolders = Directory.GetDirectories(Path.GetTempPath(), "Folder_*").Length;

            Assert.ThrowsAny<Exception>(() => TestHost.Release(settings, batch));

            // The Out folder the release created is gone as well, not only its files.
            Assert.Empty(Directory.GetFileSystemEntries(export));
            Assert.Equal(tempFolders, Directory.GetDirectories(Path.GetTempPath(), "Folder_*").Length);
        }

        [Fact]
        public void SinglePageCallsAndVersionOneEntriesThrow()
        {
            ExportConnector connector = new ExportConnector();
            IList<IExporter> exporters = Host.HostExporters.Create();
            Host.FolderBatch batch = new Host.FolderBatch(TestHost.SampleBatch);
            IDocument document = batch.GetDocument(1);

            // StartDocument, Release(page) and EndDocument belong to single-page use and are
            // refused.
            Assert.Equal("Multipage connector is called like a single-page one: Folder", Assert.ThrowsAny<Exception>(() => connector.StartDocument(document)).Message);
            Assert.ThrowsAny<Exception>(() => connector.Release(document.GetPage(1)));
            Assert.ThrowsAny<Exception>(() => connector.EndDocument(document, null, ReleaseResult.OK));
            // The version-one Setup and StartRelease, which take no license data, are refused as
            // well.
            Assert.Equal("Obsolete method is called: Setup() v1.0", Assert.ThrowsAny<Exception>(() => connector.Setup(exporters, batch.IndexFields, new Dictionary<string, string>())).Message);
            Assert.Equal("Obsolete method is called: StartRelease() v1.0", Assert.ThrowsAny<Exception>(() => connector.StartRelease(exporters, batch.IndexFields, new Dictionary<string, string>())).Message);
        }

        [Theory]
        [InlineData(@"<BatchName>""_""<DocNumberWithZero[4]>""_""<PageNumberWithZero[3]><SequenceCounter><FileTypeExtension>", 1, "B_0007_005.X")]
        [InlineData(@"<BatchExportTime[yyyy]>""/""<IndexField[1]><IndexField[9]><SequenceCounter>", 3, "2026/v1_3")]
        [InlineData(@"<DocNumber>""of""<PageCount>""p""<PageNumber><InputFileName>", 1, "7of9p5in.tif")]
        public void TemplateTagsEvaluate(string template, int counter, string expected)
        {
            // The expected names show how the tags resolve: counter 1 adds nothing while 3 adds
            // _3; DocNumberWithZero[4] pads 7 to 0007; PageNumberWithZero[3] pads 5 to 005;
            // IndexField[9], past the single value, gives empty text; DocNumber, PageCount and
            // PageNumber read 7, 9 and 5.
            string name = EvaluatePageImageName.Instance.Evaluate(template, "B", new DateTime(2026, 12, 14), 7, 9, DateTime.Now,
                new List<string> { "v1" }, 5, "in.tif", counter, ".X");

            Assert.Equal(expected, name);
        }
    }
}
