/*
 * Writes, for each document, a one-line text file built from a user-edited template. The template
 * lives in the instance: it starts as IndexCustom.DefaultTemplate, is replaced by
 * DeserializeSettings or by the Setup dialog, and is saved by SerializeSettings. StartBatch keeps
 * the batch, start time and export folder so each Document call can hand them to IndexCustom.Line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Document.Custom
{
    /// <summary>
    /// One text file per document holding the line from the user's template (<see cref="IndexCustom"/>).
    /// </summary>
    internal class ExporterIndexDocumentCustom : ICBExporterIndexDocument
    {
        private string m_Template = IndexCustom.DefaultTemplate;
        private IBatch m_Batch;
        private DateTime m_ExportStart;
        private string m_ExportFolder;

        public Guid Id { get { return new Guid("E4A82C15-9D3B-4F60-8B27-5C1A0E6D3F78"); } }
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
            // Cancel in the dialog returns the current template, so the value only changes on OK.
            m_Template = IndexCustom.Setup(m_Template);
        }

        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder)
        {
            m_Batch = batch;
            m_ExportStart = exportStart;
            m_ExportFolder = exportFolder;
        }

        public void Document(IDocument document, string fileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            // Null for the batch image file name makes IndexFormat.Files return the parts, so
            // ImageFileName is the document's first part; WriteAllLines replaces any file already
            // at that path.
            File.WriteAllLines(fileName, new string[] { IndexCustom.Line(m_Template, m_Batch, m_ExportStart, m_ExportFolder, document, null, parts, exportTime, inputFileName) });
        }

        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
