using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using CB_Folder.CB_Exporter.Image;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    internal class ExporterImagePdfStd : ICBExporterImage
    {
        public string StringId { get { throw new NotImplementedException(); } }
        public Guid Id { get { return new Guid("8E4D2A61-0C7B-4F35-9B18-6A3C5E7D9F20"); } }
        public DataType DataType { get { return DataType.Image; } }
        public string DefaultExtension { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { throw new NotImplementedException(); } }
        public void DeserializeSettings(Stream input) { throw new NotImplementedException(); }
        public void SerializeSettings(Stream output) { throw new NotImplementedException(); }
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel) { throw new NotImplementedException(); }
        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, int imageFileLevel) { throw new NotImplementedException(); }
        public DocumentInfo Document(IDocument document, DateTime documentExportTime, IDictionary<string, string> indexFields) { throw new NotImplementedException(); }
        public DocumentInfo EndBatch(ReleaseResult result) { throw new NotImplementedException(); }
    }
}
