/*
 * Declares the per-document index calls: StartBatch once, Document once per document with that
 * document's own index file name, then EndBatch with the release result.
 */
using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Document
{
    /// <summary>
    /// Writes one index file per document.
    /// </summary>
    internal interface ICBExporterIndexDocument : ICBExporter
    {
        void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder);
        void Document(IDocument document, string fileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName);
        void EndBatch(ReleaseResult result);
    }
}
