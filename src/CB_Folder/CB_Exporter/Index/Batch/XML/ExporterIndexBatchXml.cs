/*
 * Streams one XML file for the whole batch. StartBatch opens the writer and the Batch root
 * element, each Document call adds a Document element through IndexXml, and EndBatch closes the
 * root and the file. The writer stays open across the three calls, so they must come in that
 * order, and every Document element lands inside the same root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Batch.XML
{
    /// <summary>
    /// One XML file for the batch, an element per document (<see cref="IndexXml"/>).
    /// </summary>
    internal class ExporterIndexBatchXml : ICBExporterIndexBatch
    {
        /// <summary>
        /// Open from StartBatch to EndBatch.
        /// </summary>
        private XmlWriter m_Writer;

        public Guid Id { get { return new Guid("2A7E4C90-5B1D-4E38-8F62-C0D9B3A5E416"); } }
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
            m_Writer = IndexXml.Create(fileName);
            m_Writer.WriteStartElement("Batch");
            // Name and ExportStart are written right after the start tag and before any child
            // element, which is where XmlWriter accepts attributes.
            m_Writer.WriteAttributeString("Name", batch.Name);
            // XmlConvert in Local mode writes the start time as local time with its zone offset.
            m_Writer.WriteAttributeString("ExportStart", XmlConvert.ToString(exportStart, XmlDateTimeSerializationMode.Local));
        }

        public void Document(IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            // The batch image file name is passed on, so with a batch-level image the document's
            // File element names that file instead of the parts.
            IndexXml.Document(m_Writer, document, batchImageFileName, parts);
        }

        public void EndBatch(ReleaseResult result)
        {
            // Ends the Batch element opened in StartBatch; Close then flushes and releases the
            // file.
            m_Writer.WriteEndElement();
            m_Writer.Close();
        }
    }
}
