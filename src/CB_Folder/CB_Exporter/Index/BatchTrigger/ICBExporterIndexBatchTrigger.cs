using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.BatchTrigger
{
    /// <summary>
    /// Writes a file telling that the batch is exported.
    /// </summary>
    internal interface ICBExporterIndexBatchTrigger : ICBExporter
    {
        void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName);
        void EndBatch(ReleaseResult result);
    }
}
