/*
 * Checks the TIF and JPG image exporters through full releases. Each test writes a batch of
 * generated pages at one image level, then compares the files written, each file's frame count and
 * the demo stamp on each frame. The JPG exporter is also checked for refusing the document level
 * and for refusing to start on a host without its converter.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using CB_Folder.CB_Exporter.Image.JPG;
using CB_Folder_3._3;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class ImageTifJpgTests
    {
        private static readonly Guid s_Tif = new Guid("1C9B5F3A-7E2D-4A86-B054-3D8F6A2C1E97");
        private static readonly Guid s_Jpg = new Guid("{FDCF8B3D-53CB-454c-B045-9CD88E8EC71A}");

        /// <summary>
        /// Releases a new batch B, one document per entry of pagesPerDocument, into a new folder
        /// with the given image type, level and name template, and returns that folder.
        /// </summary>
        private static string Export(Guid type, FolderSettings.ImageLevel level, string template, params int[] pagesPerDocument)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = TestHost.Settings(export);
            settings.ImageFileType = type;
            settings.ImageFileLevel = level;
            settings.ImageFileName = template;
            TestHost.Release(settings, TestHost.MakeBatch("B", pagesPerDocument));
            return export;
        }

        /// <summary>The page count of the file, each page checked for the demo stamp across its middle.</summary>
        private static int StampedPages(string fileName)
        {
            using (Image image = Image.FromFile(fileName))
            {
                int count = image.GetFrameCount(FrameDimension.Page);
                for (int frame = 0; frame < count; frame++)
                {
                    image.SelectActiveFrame(FrameDimension.Page, frame);
                    // Copying the active frame into a Bitmap gives a page whose pixels GetPixel
                    // can read.
                    using (Bitmap page = new Bitmap(image))
                    {
                        // A green value under 128 counts as dark, so at least one pixel of the
                        // middle row must be dark.
                        Assert.Contains(Enumerable.Range(0, page.Width), x => page.GetPixel(x, page.Height / 2).G < 128);
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Level 1 writes per document, 2 per page and 0 the whole batch, so pages 3 and 1 give two
        /// files of 3 and 1 pages, four one-page files, or one file of 4; a "\" in the template
        /// makes a subfolder.
        /// </summary>
        [Theory]
        [InlineData(1, @"<BatchName>""\""<DocNumber><FileTypeExtension>", "B/1.TIF:3 B/2.TIF:1")]
        [InlineData(2, @"<DocNumber>""-""<PageNumber><FileTypeExtension>", "1-1.TIF:1 1-2.TIF:1 1-3.TIF:1 2-1.TIF:1")]
        [InlineData(0, @"<BatchName><FileTypeExtension>", "B.TIF:4")]
        public void TifWritesOneMultipageFilePerLevelUnit(int level, string template, string expected)
        {
            string export = Export(s_Tif, (FolderSettings.ImageLevel)level, template, 3, 1);

            Assert.Equal(expected, string.Join(" ", TestHost.Files(export).Select(f => f + ":" + StampedPages(Path.Combine(export, f)))));
        }

        [Fact]
        public void JpgWritesBiLevelPagesAsTifAndOthersAsJpg()
        {
            // The first generated page is bi-level, so the JPG exporter writes it as TIF; the
            // other two become JPG.
            string export = Export(s_Jpg, FolderSettings.ImageLevel.Page, @"<PageNumber><FileTypeExtension>", 3);

            Assert.Equal(new[] { "1.TIF", "2.JPG", "3.JPG" }, TestHost.Files(export));
            // StampedPages is called only for its own asserts, which check the stamp on every
            // file.
            Assert.All(TestHost.Files(export), f => StampedPages(Path.Combine(export, f)));
        }

        [Fact]
        public void JpgRefusesTheDocumentLevel()
        {
            // The document level is refused on the first document released.
            Exception exception = Assert.ThrowsAny<Exception>(() => Export(s_Jpg, FolderSettings.ImageLevel.Document, @"<DocNumber><FileTypeExtension>", 1));

            Assert.Equal("Document 1: Unexpected image level", exception.Message);
        }

        [Fact]
        public void JpgRefusesToStartWithoutItsConverter()
        {
            // The host's exporters without its JPEG converter, picked out by that converter's Id.
            var exporters = Host.HostExporters.Create().Where(e => e.Id != new Guid("{cd232002-0fa5-4d13-bc79-10722434b54a}")).ToList();

            // StartBatch is called directly; the null arguments pass only because the missing
            // converter is reported before they are used, and Assert.Throws requires exactly
            // Exception.
            Exception exception = Assert.Throws<Exception>(() => new ExporterImageJpg().StartBatch(null, exporters, null, null, DateTime.Now, 2));
            Assert.Equal("Cannot find JPG converter.", exception.Message);
        }
    }
}
