// Part of the example host stand-in: the host's own exporters, handed to the connector as the real
// host hands its own (file type, JPG and OCR converters; PDF and PDF/A exporters).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Kofax.Eclipse.Base;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using BitMiracle.LibTiff.Classic;

namespace Host
{
    public static class HostExporters
    {
        public static IList<IExporter> Create()
        {
            return new List<IExporter>
            {
                new FileTypeConverter(), new JpgConverter(), new OcrConverter(),
                new PdfExporter("{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}", false),
                new PdfExporter("{b8ed3080-72c5-4f2b-976d-3629dd70cd48}", true)
            };
        }

        /// <summary>The page is a TIFF whose samples are 1 bit (libgdiplus would widen it).</summary>
        internal static bool IsTiff(string fileName, bool biLevel)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (".tif" != extension && ".tiff" != extension)
            {
                return false;
            }
            using (Tiff tiff = Tiff.Open(fileName, "r"))
            {
                return !biLevel || 1 == tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt();
            }
        }
    }

    /// <summary>Converts a page to TIFF; a TIFF passes unchanged.</summary>
    public class FileTypeConverter : IPageOutputConverter
    {
        public Guid Id { get { return new Guid("{E783CBD1-2BB3-41EA-A725-72DEDF556ABF}"); } }

        public void Convert(IPage page, string outputFileName)
        {
            if (HostExporters.IsTiff(page.OutputFileName, false))
            {
                File.Copy(page.OutputFileName, outputFileName);
                return;
            }
            using (Image image = Image.FromFile(page.OutputFileName))
            {
                image.Save(outputFileName, ImageFormat.Tiff);
            }
        }
    }

    /// <summary>Converts a page to JPEG; a bi-level page stays TIFF.</summary>
    public class JpgConverter : IPageOutputConverter
    {
        public Guid Id { get { return new Guid("{cd232002-0fa5-4d13-bc79-10722434b54a}"); } }

        public void Convert(IPage page, string outputFileName)
        {
            if (HostExporters.IsTiff(page.OutputFileName, true))
            {
                File.Copy(page.OutputFileName, outputFileName);
                return;
            }
            using (Image image = Image.FromFile(page.OutputFileName))
            {
                image.Save(outputFileName, ImageFormat.Jpeg);
            }
        }
    }

    /// <summary>Writes the text tesseract recognises on a page.</summary>
    public class OcrConverter : IPageOutputConverter
    {
        public Guid Id { get { return new Guid("{6F0C8D2E-3B1A-4E57-9C64-A2B8D0F1E735}"); } }

        public void Convert(IPage page, string outputFileName)
        {
            string outBase = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo("tesseract", string.Format("\"{0}\" \"{1}\"", page.OutputFileName, outBase))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (0 != process.ExitCode)
                {
                    throw new Exception("tesseract: " + error);
                }
            }
            File.Move(outBase + ".txt", outputFileName);
        }
    }

    /// <summary>Writes all pages into one PDF (or PDF/A) file.</summary>
    public class PdfExporter : IExporterEx
    {
        private readonly bool m_PdfA;

        public PdfExporter(string id, bool pdfA)
        {
            Id = new Guid(id);
            m_PdfA = pdfA;
        }

        public Guid Id { get; private set; }

        public bool IsCustomizable { get { return false; } }

        public void Setup(IJob job, IDictionary<string, string> releaseData, bool flag)
        {
        }

        public void Convert(IList<IPage> pages, string outputFileName)
        {
            using (PdfDocument document = new PdfDocument())
            {
                if (m_PdfA)
                {
                    document.SetPdfA();
                }
                foreach (IPage page in pages)
                {
                    // PDFsharp's core build reads no TIFF: the page goes over as PNG.
                    using (Image image = Image.FromFile(page.OutputFileName))
                    using (MemoryStream png = new MemoryStream())
                    {
                        image.Save(png, ImageFormat.Png);
                        PdfPage pdfPage = document.AddPage();
                        pdfPage.Width = XUnit.FromPoint(image.Width * 72 / image.HorizontalResolution);
                        pdfPage.Height = XUnit.FromPoint(image.Height * 72 / image.VerticalResolution);
                        using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                        using (XImage xImage = XImage.FromStream(png))
                        {
                            graphics.DrawImage(xImage, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                        }
                    }
                }
                document.Save(outputFileName);
            }
        }
    }
}
