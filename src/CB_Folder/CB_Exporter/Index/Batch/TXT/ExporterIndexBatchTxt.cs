/*
 * Adds each document's comma-separated quoted lines to one file named at StartBatch. These are the
 * same lines the per-document TXT exporter writes, but here the batch image file name is passed
 * on, so a batch-level image is listed instead of the parts. StartBatch must run before Document,
 * since it is the only place the file name is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Batch.TXT
{
    /// <summary>
    /// One text file for the batch, a line per document part (<see cref="IndexTxt"/>).
    /// </summary>
    internal class ExporterIndexBatchTxt : ICBExporterIndexBatch
    {
        /// <summary>
        /// Target file, set by StartBatch and read by every Document call.
        /// </summary>
        private string m_FileName;

        public Guid Id { get { return new Guid("9F61814D-478A-4594-847B-791632769F9E"); } }
        public override string ToString() { return "TXT - Text file"; }
        public string DefaultExtension { get { return ".TXT"; } }
        public bool IsCustomizable { get { return false; } }
        public void DeserializeSettings(Stream input) { IndexFormat.ReadVersion(input); }
        public void SerializeSettings(Stream output) { IndexFormat.WriteVersion(output); }

        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
        }

        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName)
        {
            m_FileName = fileName;
        }

        public void Document(IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            // AppendAllLines opens, appends and closes the file on each call, so nothing stays
            // open between documents and EndBatch has nothing to finish.
            File.AppendAllLines(m_FileName, IndexTxt.Lines(document, batchImageFileName, parts));
        }

        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
