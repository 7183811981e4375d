using System;
using System.Collections.Generic;
using GALRANIA.Common.PdfLib;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// The "PDF (Image Only)" flavour: one PDF page showing each page image.
    /// </summary>
    internal class ExporterImageImageOnlyPdf : IExporterEx
    {
        public virtual Guid Id { get { return new Guid("{3E1B7C52-9A0D-4F6B-8C21-5D7A4E9B0C13}"); } }

        public bool IsCustomizable { get { return false; } }

        protected virtual PdfWriter.Compliance Compliance { get { return PdfWriter.Compliance.Pdf; } }

        /// <summary>
        /// Nothing to set up.
        /// </summary>
        public void Setup(IJob job, IDictionary<string, string> releaseData, bool flag)
        {
        }

        public void Convert(IList<IPage> pages, string outputFileName)
        {
            PdfWriter writer = new PdfWriter(Compliance);
            foreach (IPage page in pages)
            {
                writer.AddImage(page.OutputFileName);
            }
            writer.Save(outputFileName);
        }
    }
}
