/*
 * Declares the calls a batch-wide index writer receives: StartBatch once with the target file
 * name, Document once per document, then EndBatch with the release result, so implementations keep
 * state between these calls.
 */
using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Batch
{
    /// <summary>
    /// Writes one index file for the whole batch.
    /// </summary>
    internal interface ICBExporterIndexBatch : ICBExporter
    {
        void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName);
        void Document(IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName);
        void EndBatch(ReleaseResult result);
    }
}
