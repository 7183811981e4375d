using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder_3._3;
using GALRANIA.Common.PdfLib;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class PdfExporterTests
    {
        private static readonly Guid s_Pdf = new ExporterImagePdf().Id;
        private static readonly Guid s_Std = new ExporterImagePdfStd().Id;

        /// <summary>Exports a batch "B" of documents with those page counts; returns the export folder.</summary>
        private static string Export(Guid type, FolderSettings.ImageLevel level, string template, PdfSettings pdf, params int[] pagesPerDocument)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = TestHost.Settings(export);
            settings.ImageFileType = type;
            settings.ImageFileLevel = level;
            settings.ImageFileName = template;
            using (MemoryStream output = new MemoryStream())
            {
                if (s_Std == type)
                {
                    SettingsStd.Serialize(output, pdf);
                }
                else
                {
                    Settings.Serialize(output, pdf);
                }
                settings.ExporterSettings[type] = output.ToArray();
            }
            TestHost.Release(settings, TestHost.MakeBatch("B", pagesPerDocument));
            return export;
        }

        private static PdfDocument Open(string fileName, string password = null)
        {
            return PdfReader.Open(fileName, password, PdfDocumentOpenMode.Import);
        }

        private static string Pages(string folder)
        {
            return string.Join(" ", TestHost.Files(folder).Select(f => f + ":" + Open(Path.Combine(folder, f)).PageCount));
        }

        private static bool IsPdfA(PdfDocument document)
        {
            PdfDictionary metadata = document.Internals.Catalog.Elements.GetDictionary("/Metadata");
            return null != metadata && metadata.Stream.ToString().Contains("pdfaid:part");
        }

        [Theory]
        [InlineData(0, @"<BatchName><FileTypeExtension>", "B.PDF:4")]
        [InlineData(1, @"<BatchName>""\""<DocNumber><FileTypeExtension>", "B/1.PDF:3 B/2.PDF:1")]
        [InlineData(2, @"<DocNumber>""-""<PageNumber><FileTypeExtension>", "1-1.PDF:1 1-2.PDF:1 1-3.PDF:1 2-1.PDF:1")]
        public void PdfWritesOneFilePerLevelUnitAndItsBackup(int level, string template, string expected)
        {
            string backup = TestHost.NewFolder();
            string export = TestHost.NewFolder();
            FolderSettings settings = TestHost.Settings(export);
            settings.ImageFileLevel = (FolderSettings.ImageLevel)level;
            settings.ImageFileName = template;
            settings.BackupFolder = backup;
            TestHost.Release(settings, TestHost.MakeBatch("B", 3, 1));

            Assert.Equal(expected, Pages(export));
            Assert.Equal(expected, Pages(backup));
        }

        [Theory]
        [InlineData(false, "{3E1B7C52-9A0D-4F6B-8C21-5D7A4E9B0C13}", PdfWriter.Compliance.Pdf, false)]
        [InlineData(false, "{662B39A6-86BE-4BF3-B8C6-4D1959F681AA}", PdfWriter.Compliance.Pdf, true)]
        [InlineData(false, "{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}", PdfWriter.Compliance.Pdf, false)]
        [InlineData(false, "{b8ed3080-72c5-4f2b-976d-3629dd70cd48}", PdfWriter.Compliance.Pdf, true)]
        [InlineData(true, "{3E1B7C52-9A0D-4F6B-8C21-5D7A4E9B0C13}", PdfWriter.Compliance.Pdf, false)]
        [InlineData(true, "{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}", PdfWriter.Compliance.PdfA, true)]
        [InlineData(true, "{b8ed3080-72c5-4f2b-976d-3629dd70cd48}", PdfWriter.Compliance.Pdf, true)]
        public void EachFlavourWritesThePdfWithItsCompliance(bool standard, string flavour, PdfWriter.Compliance compliance, bool pdfA)
        {
            PdfSettings pdf = new PdfSettings { Flavour = new Guid(flavour), Compliance = compliance };
            string export = Export(standard ? s_Std : s_Pdf, FolderSettings.ImageLevel.Document, @"<DocNumber><FileTypeExtension>", pdf, 2, 1);

            Assert.Equal("1.PDF:2 2.PDF:1", Pages(export));
            Assert.Equal(pdfA, IsPdfA(Open(Path.Combine(export, "1.PDF"))));
        }
    }
}
