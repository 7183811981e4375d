using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Security;
using PdfSharp.UniversalAccessibility;

namespace GALRANIA.Common.PdfLib
{
    /// <summary>
    /// Writes PDF files with PDFsharp: a new document whose pages are images or the pages of
    /// another PDF, with the options of <see cref="PdfSettings"/>.
    /// </summary>
    public class PdfWriter
    {
        public enum Compliance
        {
            Pdf,
            PdfA
        }

        /// <summary>
        /// Open action view of each Magnification up to FitVisibleWidth, and its count of null
        /// parameters; the zoom percentages use /XYZ.
        /// </summary>
        private static readonly string[] s_Views = { "/XYZ", "/Fit", "/FitH", "/FitV", "/FitB", "/FitBH" };
        private static readonly int[] s_ViewParameters = { 3, 0, 1, 1, 0, 1 };

        private readonly PdfDocument m_Document = new PdfDocument();

        /// <summary>
        /// A new empty document. PDF/A is set before any page is drawn, since PDFsharp then
        /// wants each drawing inside a structure element.
        /// </summary>
        public PdfWriter(Compliance compliance)
        {
            if (Compliance.PdfA == compliance)
            {
                m_Document.SetPdfA();
            }
        }

        /// <summary>
        /// Adds one page showing the image file (a one-page TIFF), sized by its resolution. PDFsharp
        /// does not read TIFF: the page goes in as a JPEG.
        /// </summary>
        public void AddImage(string fileName)
        {
            using (Bitmap image = new Bitmap(fileName))
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                stream.Position = 0;

                // A TIFF without resolution reads as 0 under Mono, as 96 dpi under Windows.
                float dpiX = 0 < image.HorizontalResolution ? image.HorizontalResolution : 96;
                float dpiY = 0 < image.VerticalResolution ? image.VerticalResolution : 96;
                using (XImage page = XImage.FromStream(stream))
                {
                    AddPage(page, image.Width * 72.0 / dpiX, image.Height * 72.0 / dpiY);
                }
            }
        }

        public void Save(string fileName)
        {
            m_Document.Save(fileName);
        }

        /// <summary>
        /// Writes the pages of a PDF file again, with the options, into new temporary files: one,
        /// or with maximumSize (bytes) above 0 parts of at most that size (a page too large alone
        /// makes a part of its own). Bookmarks are titles with a page index of the file. The result
        /// is PDF/A when the settings or the file are, unless passwords encrypt it (PDF/A forbids
        /// that). Returns each part's file name and page count.
        /// </summary>
        public static List<KeyValuePair<string, int>> Write(string fileName, PdfSettings settings, IList<KeyValuePair<string, int>> bookmarks, long maximumSize)
        {
            List<KeyValuePair<string, int>> parts = new List<KeyValuePair<string, int>>();
            using (PdfDocument document = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
            using (XPdfForm source = XPdfForm.FromFile(fileName))
            {
                bool pdfA = (Compliance.PdfA == settings.Compliance || null != document.Internals.Catalog.Elements["/OutputIntents"]) &&
                    0 == settings.UserPassword.Length && 0 == settings.OwnerPassword.Length;
                for (int start = 0; start < source.PageCount; )
                {
                    string part = TempDirectory.NewShortFileName(".PDF");
                    int count = source.PageCount - start;
                    for (; ; )
                    {
                        PdfWriter writer = new PdfWriter(pdfA ? Compliance.PdfA : Compliance.Pdf);
                        for (int i = start; i < start + count; i++)
                        {
                            source.PageIndex = i;
                            writer.AddPage(source, source.PointWidth, source.PointHeight);
                        }
                        foreach (KeyValuePair<string, int> bookmark in bookmarks)
                        {
                            if (start <= bookmark.Value && bookmark.Value < start + count)
                            {
                                writer.m_Document.Outlines.Add(bookmark.Key, writer.m_Document.Pages[bookmark.Value - start], true);
                            }
                        }
                        writer.Apply(settings);
                        writer.Save(part);

                        // Too large: try fewer pages, in proportion to the size
                        long size = new FileInfo(part).Length;
                        if (0 >= maximumSize || size <= maximumSize || 1 == count)
                        {
                            break;
                        }
                        count = Math.Max(1, Math.Min(count - 1, (int)(count * maximumSize / size)));
                    }
                    parts.Add(new KeyValuePair<string, int>(part, count));
                    start += count;
                }
            }
            return parts;
        }

        /// <summary>
        /// Adds a page of the given size (points) showing the image.
        /// </summary>
        private void AddPage(XImage image, double width, double height)
        {
            PdfPage page = m_Document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            using (XGraphics graphics = XGraphics.FromPdfPage(page))
            {
                StructureBuilder structure = m_Document.IsPdfA ? UAManager.ForDocument(m_Document).StructureBuilder : null;
                structure?.BeginElement(PdfIllustrationElementTag.Figure, "Page " + m_Document.PageCount, new XRect(0, 0, width, height));
                graphics.DrawImage(image, 0, 0, width, height);
                structure?.End();
            }
        }

        /// <summary>
        /// Document info, custom properties, viewer preferences, page mode and layout, open
        /// action, then passwords and permissions (encryption happens when saving, last).
        /// </summary>
        private void Apply(PdfSettings settings)
        {
            m_Document.Info.Title = settings.Title;
            m_Document.Info.Author = settings.Author;
            m_Document.Info.Subject = settings.Subject;
            m_Document.Info.Keywords = settings.Keywords;
            if (settings.UseCustomProperties)
            {
                foreach (string line in settings.CustomProperties)
                {
                    int equal = line.IndexOf('=');
                    if (0 < equal)
                    {
                        m_Document.Info.Elements.SetString("/" + line.Substring(0, equal).Trim(), line.Substring(equal + 1));
                    }
                }
            }

            PdfViewerPreferences preferences = m_Document.ViewerPreferences;
            preferences.FitWindow = settings.ResizeToPage;
            preferences.CenterWindow = settings.Center;
            preferences.DisplayDocTitle = settings.ShowTitle;
            preferences.HideMenubar = !settings.ShowMenuBar;
            preferences.HideToolbar = !settings.ShowToolBars;
            preferences.HideWindowUI = !settings.ShowWindowControls;
            // Navigation values are those of PdfPageMode: UseNone, UseOutlines, UseThumbs
            m_Document.PageMode = settings.FullScreen ? PdfPageMode.FullScreen : (PdfPageMode)settings.Navigate;
            m_Document.PageLayout = (PdfPageLayout)settings.Layout;

            int view = (int)settings.Magnify;
            PdfArray destination = new PdfArray(m_Document, m_Document.Pages[Math.Min(settings.StartPage, m_Document.PageCount) - 1].Reference,
                new PdfName(view < s_Views.Length ? s_Views[view] : "/XYZ"));
            for (int i = (view < s_Views.Length ? s_ViewParameters[view] : 3); 0 < i; i--)
            {
                destination.Elements.Add(PdfNull.Value);
            }
            if (s_Views.Length <= view)
            {
                // Zoom25 ... Zoom400
                destination.Elements[4] = new PdfReal(int.Parse(settings.Magnify.ToString().Substring(4)) / 100.0);
            }
            m_Document.Internals.Catalog.Elements["/OpenAction"] = destination;

            if (0 != settings.UserPassword.Length || 0 != settings.OwnerPassword.Length)
            {
                PdfSecuritySettings security = m_Document.SecuritySettings;
                security.UserPassword = settings.UserPassword;
                security.OwnerPassword = settings.OwnerPassword;
                security.PermitPrint = 0 != (settings.Allowed & PdfSettings.Permissions.Print);
                security.PermitModifyDocument = 0 != (settings.Allowed & PdfSettings.Permissions.Modify);
                security.PermitExtractContent = 0 != (settings.Allowed & PdfSettings.Permissions.Copy);
                security.PermitAnnotations = 0 != (settings.Allowed & PdfSettings.Permissions.Annotate);
                security.PermitFormsFill = 0 != (settings.Allowed & PdfSettings.Permissions.FillForms);
                security.PermitAssembleDocument = 0 != (settings.Allowed & PdfSettings.Permissions.Assemble);
                security.PermitFullQualityPrint = 0 != (settings.Allowed & PdfSettings.Permissions.PrintHighQuality);
            }
        }
    }
}
