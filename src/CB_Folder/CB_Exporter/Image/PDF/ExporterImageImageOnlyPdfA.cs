/*
 * Swaps two values of the image-only PDF flavour, its own Id and PdfA compliance, so the inherited
 * Convert writes PDF/A files.
 */
using System;
using GALRANIA.Common.PdfLib;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// The "PDF/A (Image Only)" flavour.
    /// </summary>
    internal class ExporterImageImageOnlyPdfA : ExporterImageImageOnlyPdf
    {
        public override Guid Id { get { return new Guid("{662B39A6-86BE-4BF3-B8C6-4D1959F681AA}"); } }

        protected override PdfWriter.Compliance Compliance { get { return PdfWriter.Compliance.PdfA; } }
    }
}
