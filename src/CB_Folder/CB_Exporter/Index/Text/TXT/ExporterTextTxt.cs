using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using CB_Folder.CB_Exporter.Index.Text;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Text.TXT
{
    internal class ExporterTextTxt : ICBExporterText
    {
        public string StringId { get { throw new NotImplementedException(); } }
        public Guid Id { get { return new Guid("8910D305-8B5F-49b4-9817-B93A6F1305DE"); } }
        public string DefaultExtension { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { throw new NotImplementedException(); } }
        public void DeserializeSettings(Stream input) { throw new NotImplementedException(); }
        public void SerializeSettings(Stream output) { throw new NotImplementedException(); }
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel) { throw new NotImplementedException(); }
        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder) { throw new NotImplementedException(); }
        public void Document(IDocument document, string fileName) { throw new NotImplementedException(); }
        public void Page(IDocument document, IPage page, string fileName) { throw new NotImplementedException(); }
        public void EndBatch(ReleaseResult result) { throw new NotImplementedException(); }
    }
}
