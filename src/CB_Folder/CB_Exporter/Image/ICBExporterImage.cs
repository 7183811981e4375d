using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image
{
    internal enum DataType
    {
        Image
    }

    /// <summary>
    /// Image file exporter: pages in, files out (kept until EndBatch at batch level).
    /// </summary>
    internal interface ICBExporterImage : ICBExporter
    {
        void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, int imageFileLevel);
        DocumentInfo Document(IDocument document, DateTime documentExportTime, IDictionary<string, string> indexFields);
        DocumentInfo EndBatch(ReleaseResult result);
    }
}
