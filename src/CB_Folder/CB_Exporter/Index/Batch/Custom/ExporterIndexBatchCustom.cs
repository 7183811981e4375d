/*
 * Writes one text line per exported document into a single batch file, filling the saved template
 * with batch, document and file-part values. StartBatch must run first, because each line uses the
 * context it stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Batch.Custom
{
    /// <summary>
    /// One text file for the batch, a line per document from the user's template (<see cref="IndexCustom"/>).
    /// </summary>
    internal class ExporterIndexBatchCustom : ICBExporterIndexBatch
    {
        /// <summary>
        /// Used until DeserializeSettings or Setup replaces it.
        /// </summary>
        private string m_Template = IndexCustom.DefaultTemplate;
        private IBatch m_Batch;
        private DateTime m_ExportStart;
        private string m_ExportFolder;
        private string m_FileName;

        public Guid Id { get { return new Guid("5D3F8B27-C61A-4A09-9E74-1B2C6D8E0F53"); } }
        public override string ToString() { return "Custom"; }
        public string DefaultExtension { get { return ".TXT"; } }
        public bool IsCustomizable { get { return true; } }
        public void DeserializeSettings(Stream input) { m_Template = IndexCustom.Read(input); }
        public void SerializeSettings(Stream output) { IndexCustom.Write(output, m_Template); }

        /// <summary>
        /// Asks for the line template.
        /// </summary>
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
            m_Template = IndexCustom.Setup(m_Template);
        }

        /// <summary>
        /// fileName is the path that every Document call appends to; the other values feed each
        /// line.
        /// </summary>
        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName)
        {
            m_Batch = batch;
            m_ExportStart = exportStart;
            m_ExportFolder = exportFolder;
            m_FileName = fileName;
        }

        public void Document(IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            // File.AppendAllLines creates the file if it is missing and opens and closes it on
            // each call, so lines from earlier documents stay written even if a later one fails.
            File.AppendAllLines(m_FileName, new string[] { IndexCustom.Line(m_Template, m_Batch, m_ExportStart, m_ExportFolder, document, batchImageFileName, parts, exportTime, inputFileName) });
        }

        /// <summary>
        /// Nothing is left to finish, since each line is on disk as soon as Document returns.
        /// </summary>
        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
