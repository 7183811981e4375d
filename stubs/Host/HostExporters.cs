// Part of the example host stand-in: the exporters the host hands to the connector.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BitMiracle.LibTiff.Classic;
using Kofax.Eclipse.Base;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.UniversalAccessibility;

namespace Host
{
    public static class HostExporters
    {
        public static IList<IExporter> Create()
        {
            return new List<IExporter>
            {
                new ImageConverter("{E783CBD1-2BB3-41EA-A725-72DEDF556ABF}", ImageFormat.Tiff),
                new ImageConverter("{cd232002-0fa5-4d13-bc79-10722434b54a}", ImageFormat.Jpeg),
                new OcrConverter(),
                new PdfExporter("{2b1f36cb-d295-45c4-85cb-11d743dfdbe4}", false),
                new PdfExporter("{b8ed3080-72c5-4f2b-976d-3629dd70cd48}", true)
            };
        }
    }

    /// <summary>Converts a page to TIFF or JPEG; a TIFF stays as it is for TIFF or when 1-bit.</summary>
    public class ImageConverter : IPageOutputConverter
    {
        private readonly ImageFormat m_Format;

        public ImageConverter(string id, ImageFormat format)
        {
            Id = new Guid(id);
            m_Format = format;
        }

        public Guid Id { get; private set; }

        public void Convert(IPage page, string outputFileName)
        {
            if (Path.GetExtension(page.OutputFileName).ToUpperInvariant().StartsWith(".TIF"))
            {
                using (Tiff tiff = Tiff.Open(page.OutputFileName, "r"))
                {
                    if (m_Format.Equals(ImageFormat.Tiff) || 1 == tiff.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt())
                    {
                        File.Copy(page.OutputFileName, outputFileName);
                        return;
                    }
                }
            }
            using (Image image = Image.FromFile(page.OutputFileName))
            {
                image.Save(outputFileName, m_Format);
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
            ProcessStartInfo start = new ProcessStartInfo("tesseract", $"\"{page.OutputFileName}\" \"{outBase}\"") { UseShellExecute = false, RedirectStandardError = true };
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

    /// <summary>Writes all pages into one PDF or PDF/A file.</summary>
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
                // PDF/A: PDFsharp wants every drawing inside a structure element.
                StructureBuilder structure = null;
                if (m_PdfA)
                {
                    document.SetPdfA();
                    structure = UAManager.ForDocument(document).StructureBuilder;
                }
                foreach (IPage page in pages)
                {
                    // PDFsharp's core build reads no TIFF.
                    using (Image image = Image.FromFile(page.OutputFileName))
                    using (MemoryStream png = new MemoryStream())
                    {
                        image.Save(png, ImageFormat.Png);
                        PdfPage pdfPage = document.AddPage();
                        XRect box = new XRect(0, 0, image.Width * 72 / (0 < image.HorizontalResolution ? image.HorizontalResolution : 96), image.Height * 72 / (0 < image.VerticalResolution ? image.VerticalResolution : 96));
                        pdfPage.Width = box.Width;
                        pdfPage.Height = box.Height;
                        using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                        using (XImage xImage = XImage.FromStream(png))
                        {
                            structure?.BeginElement(PdfIllustrationElementTag.Figure, "Page", box);
                            graphics.DrawImage(xImage, box);
                            structure?.End();
                        }
                    }
                }
                document.Save(outputFileName);
            }
        }
    }
}
