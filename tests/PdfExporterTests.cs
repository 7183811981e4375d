/*
 * Runs the PDF image exporters end to end and checks what they write. Each export test builds a
 * PdfSettings, serializes it into the folder settings under the chosen exporter's id, releases a
 * synthetic batch through TestHost, and reopens the written files with PDFsharp. Those files are
 * then checked for page counts, PDF/A metadata, info and security entries, viewer preferences,
 * bookmarks and split parts. Export returns the fresh export folder, and Pages turns a folder into
 * one "name:pageCount" string. The last test drives the PDF setup dialog through a callback that
 * is registered before the dialog opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder_3._3;
using GALRANIA.Common.PdfLib;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using static GALRANIA.Common.PdfLib.PdfSettings.Magnification;
using static GALRANIA.Common.PdfLib.PdfSettings.Navigation;
using static GALRANIA.Common.PdfLib.PdfSettings.PageLayout;
using static GALRANIA.Common.PdfLib.PdfSettings.Permissions;
using static GALRANIA.Common.PdfLib.PdfWriter.Compliance;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class PdfExporterTests
    {
        /// <summary>
        /// The two exporter ids; Export compares a type against s_Std to choose which serializer
        /// writes the exporter settings.
        /// </summary>
        private static readonly Guid s_Pdf = new ExporterImagePdf().Id;
        private static readonly Guid s_Std = new ExporterImagePdfStd().Id;
        /// <summary>
        /// The flavour ids are kept as strings because attribute arguments must be constants; the
        /// tests turn them into a Guid with new Guid.
        /// </summary>
        private const string ImageOnly = "{3E1B7C52-9A0D-4F6B-8C21-5D7A4E9B0C13}", ImageOnlyA = "{662B39A6-86BE-4BF3-B8C6-4D1959F681AA}";
        private const string HostPdf = "{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}", HostPdfA = "{b8ed3080-72c5-4f2b-976d-3629dd70cd48}";

        /// <summary>
        /// Each pagesPerDocument entry adds one document to batch "B". For example, 3, 1 gives two
        /// documents with 3 and 1 pages, 4 pages in all. A null backup leaves BackupFolder unset.
        /// </summary>
        private static string Export(Guid type, FolderSettings.ImageLevel level, string template, PdfSettings pdf, string backup, params int[] pagesPerDocument)
        {
            string export = TestHost.NewFolder();
            FolderSettings settings = TestHost.Settings(export);
            settings.BackupFolder = backup;
            settings.ImageFileType = type;
            settings.ImageFileLevel = level;
            settings.ImageFileName = template;
            // The bytes are stored under the exporter id in the format that exporter reads:
            // SettingsStd.Serialize for the standard exporter, Settings.Serialize for the other.
            using (MemoryStream output = new MemoryStream())
            {
                (s_Std == type ? (Action<Stream, PdfSettings>)SettingsStd.Serialize : Settings.Serialize)(output, pdf);
                settings.ExporterSettings[type] = output.ToArray();
            }
            // Every settings field, including the serialized exporter bytes, must be set before
            // Release, because Release receives the finished settings object.
            TestHost.Release(settings, TestHost.MakeBatch("B", pagesPerDocument));
            return export;
        }

        private static PdfDocument Open(string fileName, string password = null)
        {
            // Import mode opens the file for reading. Opening an encrypted file without its user
            // password fails, which the permissions test depends on.
            return PdfReader.Open(fileName, password, PdfDocumentOpenMode.Import);
        }

        private static string Pages(string folder)
        {
            // Files are listed in the order TestHost.Files gives, with paths relative to the
            // folder, so a file in a subfolder shows as "B/1.PDF:3".
            return string.Join(" ", TestHost.Files(folder).Select(f => f + ":" + Open(Path.Combine(folder, f)).PageCount));
        }

        /// <summary>
        /// The level is cast from the int: 0 writes one batch file of 4 pages, 1 one file per
        /// document under a "B" subfolder built from the quoted separator literal, and 2 one file
        /// per page.
        /// </summary>
        [Theory]
        [InlineData(0, @"<BatchName><FileTypeExtension>", "B.PDF:4")]
        [InlineData(1, @"<BatchName>""\""<DocNumber><FileTypeExtension>", "B/1.PDF:3 B/2.PDF:1")]
        [InlineData(2, @"<DocNumber>""-""<PageNumber><FileTypeExtension>", "1-1.PDF:1 1-2.PDF:1 1-3.PDF:1 2-1.PDF:1")]
        public void PdfWritesOneFilePerLevelUnitAndItsBackup(int level, string template, string expected)
        {
            string backup = TestHost.NewFolder();
            string export = Export(s_Pdf, (FolderSettings.ImageLevel)level, template, new PdfSettings(), backup, 3, 1);

            Assert.Equal(expected, Pages(export));
            // The backup folder must receive the same file names and page counts as the export
            // folder.
            Assert.Equal(expected, Pages(backup));
        }

        /// <summary>
        /// In the non-standard rows the flavour alone decides PDF/A. In the standard rows, HostPdf
        /// gives PDF/A only with Compliance PdfA, while HostPdfA gives it even with Pdf.
        /// </summary>
        [Theory]
        [InlineData(false, ImageOnly, Pdf, false)]
        [InlineData(false, ImageOnlyA, Pdf, true)]
        [InlineData(false, HostPdf, Pdf, false)]
        [InlineData(false, HostPdfA, Pdf, true)]
        [InlineData(true, HostPdf, PdfA, true)]
        [InlineData(true, HostPdfA, Pdf, true)]
        public void EachFlavourWritesThePdfWithItsCompliance(bool standard, string flavour, PdfWriter.Compliance compliance, bool pdfA)
        {
            PdfSettings pdf = new PdfSettings { Flavour = new Guid(flavour), Compliance = compliance };
            string export = Export(standard ? s_Std : s_Pdf, FolderSettings.ImageLevel.Document, @"<DocNumber><FileTypeExtension>", pdf, null, 2, 1);

            Assert.Equal("1.PDF:2 2.PDF:1", Pages(export));
            PdfDictionary metadata = Open(Path.Combine(export, "1.PDF")).Internals.Catalog.Elements.GetDictionary("/Metadata");
            // A file counts as PDF/A only when the catalog has a /Metadata stream containing
            // "pdfaid:part"; a missing dictionary counts as not PDF/A.
            Assert.Equal(pdfA, null != metadata && metadata.Stream.ToString().Contains("pdfaid:part"));
        }

        [Theory]
        [InlineData("user", "owner", Print | Copy | Assemble)]
        [InlineData("", "owner", Modify | Annotate | FillForms | PrintHighQuality)]
        [InlineData("", "", All)]
        public void InfoCustomPropertiesPasswordsAndPermissionsTakeEffect(string user, string owner, PdfSettings.Permissions allowed)
        {
            PdfSettings pdf = new PdfSettings
            {
                Title = "T", Author = "A", Subject = "S", Keywords = "K", UseCustomProperties = true,
                CustomProperties = new[] { "Project Name=Alpha", "no property", "Code=4=2" },
                UserPassword = user, OwnerPassword = owner, Allowed = allowed
            };
            string file = Path.Combine(Export(s_Pdf, FolderSettings.ImageLevel.Document, @"<DocNumber><FileTypeExtension>", pdf, null, 1), "1.PDF");

            // When a user password is set, opening without any password has to throw.
            if (0 != user.Length)
            {
                Assert.ThrowsAny<Exception>(() => Open(file));
            }
            PdfDocument document = Open(file, 0 != user.Length ? user : null);
            PdfDocumentInformation info = document.Info;
            Assert.Equal("T A S K Alpha 4=2", string.Join(" ", info.Title, info.Author, info.Subject, info.Keywords, info.Elements.GetString("/Project Name"), info.Elements.GetString("/Code")));
            // The raw file text is searched for /Encrypt, so in these rows an owner password alone
            // decides whether the file is encrypted: rows one and two expect it, row three does
            // not.
            Assert.Equal(0 != owner.Length, File.ReadAllText(file).Contains("/Encrypt"));
            // PDFsharp has no setting for Extract (accessibility)
            PdfSecuritySettings security = document.SecuritySettings;
            // Each flag is paired by position with a PDFsharp property; Copy is paired with
            // PermitExtractContent.
            Assert.Equal(new[] { Print, Modify, Copy, Annotate, FillForms, Assemble, PrintHighQuality }.Select(flag => 0 != (allowed & flag)), new[] { security.PermitPrint,
                security.PermitModifyDocument, security.PermitExtractContent, security.PermitAnnotations, security.PermitFormsFill, security.PermitAssembleDocument, security.PermitFullQualityPrint });
        }

        /// <summary>
        /// The expected string is PageMode, PageLayout, the zero-based index of the OpenAction
        /// page, then the rest of the destination array. StartPage 9 on a 3-page file gives index
        /// 2, and StartPage 1 gives 0. With on true the mode is /FullScreen even though
        /// ShowBookmarks is chosen.
        /// </summary>
        [Theory]
        [InlineData(true, ShowBookmarks, TwoPageRight, FitWidth, 2, "/FullScreen /TwoPageRight 1 /FitH null")]
        [InlineData(false, ShowThumbnails, OneColumn, Zoom150, 9, "/UseThumbs /OneColumn 2 /XYZ null null 1.5")]
        [InlineData(false, ShowBookmarks, SinglePage, FitVisibleWidth, 1, "/UseOutlines /SinglePage 0 /FitBH null")]
        public void ViewerPreferencesModeLayoutAndOpenActionTakeEffect(bool on, PdfSettings.Navigation navigate, PdfSettings.PageLayout layout, PdfSettings.Magnification magnify, int startPage, string expected)
        {
            PdfSettings pdf = new PdfSettings
            {
                FullScreen = on, ResizeToPage = on, Center = on, ShowTitle = on, ShowMenuBar = !on, ShowToolBars = !on, ShowWindowControls = !on,
                Navigate = navigate, Layout = layout, Magnify = magnify, StartPage = startPage
            };
            PdfDocument document = Open(Path.Combine(Export(s_Pdf, FolderSettings.ImageLevel.Batch, @"<BatchName><FileTypeExtension>", pdf, null, 3), "B.PDF"));

            PdfDictionary catalog = document.Internals.Catalog;
            PdfArray action = catalog.Elements.GetArray("/OpenAction");
            // The target page is found by comparing each page's reference with the first element
            // of the /OpenAction array.
            Assert.Equal(expected, string.Join(" ", catalog.Elements.GetName("/PageMode"), catalog.Elements.GetName("/PageLayout"),
                document.Pages.Cast<PdfPage>().ToList().FindIndex(page => page.Reference == action.Elements[0]), string.Join(" ", action.Elements.Skip(1))));
            // The last three keys are Hide entries and their Show settings are set to !on, so all
            // six preferences are expected to equal on.
            Assert.All(new[] { "/FitWindow", "/CenterWindow", "/DisplayDocTitle", "/HideMenubar", "/HideToolbar", "/HideWindowUI" },
                key => Assert.Equal(on, catalog.Elements.GetDictionary("/ViewerPreferences").Elements.GetBoolean(key)));
        }

        /// <summary>
        /// Documents of 3, 1 and 2 pages start at zero-based page indexes 0, 3 and 4, and each gets
        /// one bookmark. An empty template must write no outlines at all.
        /// </summary>
        [Theory]
        [InlineData(@"<DocNumber>"" ""<IndexField[1]>"" of ""<BatchName>", "1 Doc1 of B:0 2 Doc2 of B:3 3 Doc3 of B:4")]
        [InlineData("", "")]
        public void BookmarksMarkEachDocumentOfTheBatchFile(string template, string expected)
        {
            PdfDocument document = Open(Path.Combine(Export(s_Pdf, FolderSettings.ImageLevel.Batch, @"<BatchName><FileTypeExtension>", new PdfSettings { Bookmarks = template }, null, 3, 1, 2), "B.PDF"));

            // Each outline is listed as title, then the zero-based index of its destination page
            // in the document.
            Assert.Equal(expected, string.Join(" ", document.Outlines.Select(outline => outline.Title + ":" + document.Pages.Cast<PdfPage>().ToList().IndexOf(outline.DestinationPage))));
        }

        /// <summary>
        /// The 6-page first document must exceed 50 KB and split into numbered parts, while the
        /// 1-page second document stays whole. With ClearPartName it is named "2.PDF"; without it,
        /// it keeps its part name as "2-p1.PDF".
        /// </summary>
        [Theory]
        [InlineData(true, @"""_""<PartNumber>", "1_", "2.PDF")]
        [InlineData(false, @"""-p""<PartNumber>", "1-p", "2-p1.PDF")]
        public void SplitFileMakesPartsUnderTheMaximumSizeNamedByPartName(bool clearPartName, string partName, string prefix, string single)
        {
            PdfSettings pdf = new PdfSettings { SplitFile = true, MaximumFileSize = 50, PartName = partName, ClearPartName = clearPartName };
            string export = Export(s_Pdf, FolderSettings.ImageLevel.Document, @"<DocNumber><PartName><FileTypeExtension>", pdf, null, 6, 1);

            string[] parts = TestHost.Files(export).Where(f => f.StartsWith(prefix)).ToArray();
            Assert.True(1 < parts.Length);
            // MaximumFileSize is treated as kilobytes, so each part must be at most 50 * 1024
            // bytes.
            Assert.All(parts, f => Assert.True(new FileInfo(Path.Combine(export, f)).Length <= 50 * 1024));
            Assert.Equal(6, parts.Sum(f => Open(Path.Combine(export, f)).PageCount));
            // The folder must hold exactly parts 1..n plus the unsplit file, compared in ordinal
            // name order.
            Assert.Equal(Enumerable.Range(1, parts.Length).Select(i => prefix + i + ".PDF").Concat(new[] { single }).OrderBy(f => f, StringComparer.Ordinal), TestHost.Files(export));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SetupDialogOkWritesEveryFieldCancelNone(bool ok)
        {
            // Starting from an empty flavour, a cancel must leave every field equal to a fresh
            // PdfSettings with that flavour.
            PdfSettings settings = new PdfSettings { Flavour = Guid.Empty };
            bool flavourSetup = true;
            TestHost.WhenShown(form =>
            {
                // The flavour setup button's state is recorded before anything is changed, and it
                // must be disabled.
                flavourSetup = TestHost.Find<Button>(form, "btnFileType").Enabled;
                TestHost.Find<ComboBox>(form, "lstFlavour").SelectedIndex = 3;
                foreach (TextBox text in form.Controls.OfType<TextBox>())
                {
                    // Each text box receives its own name without the three-letter prefix, so
                    // "txtTitle" gets "Title". This is why the expected text fields read Title,
                    // Author and so on.
                    text.Text = text.Name.Substring(3);
                }
                foreach (CheckBox check in form.Controls.OfType<CheckBox>())
                {
                    // Every check box is flipped, so each expected boolean is the opposite of the
                    // dialog's initial state.
                    check.Checked = !check.Checked;
                }
                // One property per line; the saved list is expected back as "a=1,b=2".
                TestHost.Find<TextBox>(form, "txtCustomProperties").Text = "a=1\r\nb=2";
                TestHost.Find<NumericUpDown>(form, "spnMaximumFileSize").Value = 77;
                TestHost.Find<NumericUpDown>(form, "spnStartPage").Value = 3;
                TestHost.Find<ComboBox>(form, "lstNavigate").SelectedItem = ShowThumbnails;
                TestHost.Find<ComboBox>(form, "lstLayout").SelectedItem = TwoColumnRight;
                TestHost.Find<ComboBox>(form, "lstMagnify").SelectedItem = Zoom400;
                TestHost.Find<Button>(form, ok ? "btnOK" : "btnCancel").PerformClick();
            });
            // Setup opens the dialog, and the callback registered above runs against it.
            Settings.Setup(settings, Host.HostExporters.Create(), new Host.FolderBatch(TestHost.SampleBatch), null, new Dictionary<string, string>(), FolderSettings.ImageLevel.Document);

            Func<PdfSettings, string> fields = p => string.Join(" ", p.Flavour, p.Compliance, p.Title, p.Author, p.Subject, p.Keywords, p.Bookmarks, p.PartName,
                p.UserPassword, p.OwnerPassword, p.SplitFile, p.ClearPartName, p.UseCustomProperties, p.FullScreen, p.ResizeToPage, p.Center, p.ShowTitle, p.ShowMenuBar,
                p.ShowToolBars, p.ShowWindowControls, p.Allowed, string.Join(",", p.CustomProperties), p.MaximumFileSize, p.StartPage, p.Navigate, p.Layout, p.Magnify);
            // On OK the flavour is expected to equal HostPdfA, the item at index 3 of lstFlavour.
            Assert.Equal(ok ? "b8ed3080-72c5-4f2b-976d-3629dd70cd48 PdfA Title Author Subject Keywords Bookmarks PartName UserPassword OwnerPassword True False True True " +
                "True True True False False False None a=1,b=2 77 3 ShowThumbnails TwoColumnRight Zoom400"
                : fields(new PdfSettings { Flavour = Guid.Empty }), fields(settings));
            Assert.False(flavourSetup);
        }
    }
}
