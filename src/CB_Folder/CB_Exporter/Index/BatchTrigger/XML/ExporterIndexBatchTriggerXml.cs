using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using CB_Folder.CB_Exporter.Index.BatchTrigger;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.BatchTrigger.XML
{
    internal class ExporterIndexBatchTriggerXml : ICBExporterIndexBatchTrigger
    {
        public string StringId { get { throw new NotImplementedException(); } }
        public Guid Id { get { return new Guid("627137CD-E21B-497b-8A12-5A86FFC2AAAA"); } }
        public string DefaultExtension { get { throw new NotImplementedException(); } }
        public bool IsCustomizable { get { throw new NotImplementedException(); } }
        public void DeserializeSettings(Stream input) { throw new NotImplementedException(); }
        public void SerializeSettings(Stream output) { throw new NotImplementedException(); }
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel) { throw new NotImplementedException(); }
        public void StartBatch(IBatch batch, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder, string fileName) { throw new NotImplementedException(); }

        public void EndBatch(ReleaseResult result) { throw new NotImplementedException(); }
    }
}
