using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using CB_Folder.CB_Exporter.Index.Document;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Document.XML
{
    internal class ExporterIndexDocumentXml : ICBExporterIndexDocument
    {
        public string StringId { get { throw new NotImplementedException(); } }
        public Guid Id { get { return new Guid("9B1E6D34-2F8A-4C57-A0D3-7E5F1C2B8A69"); } }
        public string DefaultExtension { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { throw new NotImplementedException(); } }
        public void DeserializeSettings(Stream input) { throw new NotImplementedException(); }
        public void SerializeSettings(Stream output) { throw new NotImplementedException(); }
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel) { throw new NotImplementedException(); }
        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder) { throw new NotImplementedException(); }
        public void Document(IDocument document, string fileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName) { throw new NotImplementedException(); }
        public void EndBatch(ReleaseResult result) { throw new NotImplementedException(); }
    }
}
