using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using CB_Folder.CB_Exporter.Index.Batch;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Batch.XML
{
    internal class ExporterIndexBatchXml : ICBExporterIndexBatch
    {
        public string StringId { get { throw new NotImplementedException(); } }
        public Guid Id { get { return new Guid("2A7E4C90-5B1D-4E38-8F62-C0D9B3A5E416"); } }
        public string DefaultExtension { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { throw new NotImplementedException(); } }
        public void DeserializeSettings(Stream input) { throw new NotImplementedException(); }
        public void SerializeSettings(Stream output) { throw new NotImplementedException(); }
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel) { throw new NotImplementedException(); }
        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName) { throw new NotImplementedException(); }
        public void Document(IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName) { throw new NotImplementedException(); }
        public void EndBatch(ReleaseResult result) { throw new NotImplementedException(); }
    }
}
