/*
 * Writes a small XML trigger file once the batch is done. StartBatch only keeps the batch, start
 * time and file name, and EndBatch creates the file and fills it in one go. Because nothing is
 * written before EndBatch, the file appears only after every document has been handled, and it
 * records the release result passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.BatchTrigger.XML
{
    /// <summary>
    /// At EndBatch writes a small XML file saying the batch is exported.
    /// </summary>
    internal class ExporterIndexBatchTriggerXml : ICBExporterIndexBatchTrigger
    {
        /// <summary>
        /// Batch, start time and target file are kept from StartBatch for use in EndBatch.
        /// </summary>
        private IBatch m_Batch;
        private DateTime m_ExportStart;
        private string m_FileName;

        public Guid Id { get { return new Guid("627137CD-E21B-497b-8A12-5A86FFC2AAAA"); } }
        public override string ToString() { return "XML - Extensible Markup Language"; }
        public string DefaultExtension { get { return ".XML"; } }
        public bool IsCustomizable { get { return false; } }
        public void DeserializeSettings(Stream input) { IndexFormat.ReadVersion(input); }
        public void SerializeSettings(Stream output) { IndexFormat.WriteVersion(output); }

        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
        }

        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName)
        {
            m_Batch = batch;
            m_ExportStart = exportStart;
            m_FileName = fileName;
        }

        /// <summary>
        /// Writes the batch name, export start, document count and result.
        /// </summary>
        public void EndBatch(ReleaseResult result)
        {
            // The using block disposes the writer at the end, which closes the file.
            using (XmlWriter writer = IndexXml.Create(m_FileName))
            {
                writer.WriteStartElement("BatchTrigger");
                writer.WriteElementString("BatchName", m_Batch.Name);
                writer.WriteElementString("ExportStart", XmlConvert.ToString(m_ExportStart, XmlDateTimeSerializationMode.Local));
                // The document count is read from the batch at EndBatch, not at StartBatch.
                writer.WriteElementString("DocumentCount", m_Batch.DocumentCount.ToString());
                writer.WriteElementString("Result", result.ToString());
                writer.WriteEndElement();
            }
        }
    }
}
