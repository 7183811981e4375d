using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    internal class ExporterImageImageOnlyPdf : IExporterEx
    {
        public Guid Id { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { return false; } }
        public void Setup(IJob job, IDictionary<string, string> releaseData, bool flag) { throw new NotImplementedException(); }
        public void Convert(IList<IPage> pages, string outputFileName) { throw new NotImplementedException(); }
    }
}
