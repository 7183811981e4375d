using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Text
{
    /// <summary>
    /// Writes the full text of a document or of a page.
    /// </summary>
    internal interface ICBExporterText : ICBExporter
    {
        void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder);
        void Document(IDocument document, string fileName);
        void Page(IDocument document, IPage page, string fileName);
        void EndBatch(ReleaseResult result);
    }
}
