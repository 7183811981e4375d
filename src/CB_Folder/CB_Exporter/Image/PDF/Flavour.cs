using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;
using GALRANIA.Common.PdfLib;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    internal class Flavour
    {
        internal Flavour(string label, IExporterEx exporter, IJob job, IDictionary<string, string> releaseData) { throw new NotImplementedException(); }
        internal Guid Id { get { throw new NotImplementedException(); } }
        internal bool IsCustomizable { get { throw new NotImplementedException(); } }
        internal PdfWriter.Compliance Compliance { get; set; }
        internal void Setup(bool flag) { throw new NotImplementedException(); }
    }
}
