/*
 * Writes one XML index file per document, whose root is the single Document element IndexXml
 * builds. Each file is opened and closed inside Document, so no state is kept and StartBatch and
 * EndBatch do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Document.XML
{
    /// <summary>
    /// One XML file per document (<see cref="IndexXml"/>).
    /// </summary>
    internal class ExporterIndexDocumentXml : ICBExporterIndexDocument
    {
        public Guid Id { get { return new Guid("9B1E6D34-2F8A-4C57-A0D3-7E5F1C2B8A69"); } }
        public override string ToString() { return "XML - Extensible Markup Language"; }
        public string DefaultExtension { get { return ".XML"; } }
        public bool IsCustomizable { get { return false; } }
        public void DeserializeSettings(Stream input) { IndexFormat.ReadVersion(input); }
        public void SerializeSettings(Stream output) { IndexFormat.WriteVersion(output); }

        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
        }

        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder)
        {
        }

        public void Document(IDocument document, string fileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            // The using block disposes the writer, so the file is flushed and closed before
            // Document returns.
            using (XmlWriter writer = IndexXml.Create(fileName))
            {
                // Null for the batch image file name makes the File elements list the document's
                // parts.
                IndexXml.Document(writer, document, null, parts);
            }
        }

        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
