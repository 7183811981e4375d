/*
 * Writes one text index file per document, holding the lines IndexTxt builds, one per part.
 * Nothing is kept between calls, so StartBatch and EndBatch do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Document.TXT
{
    /// <summary>
    /// One text file per document, a line per part (<see cref="IndexTxt"/>).
    /// </summary>
    internal class ExporterIndexDocumentTxt : ICBExporterIndexDocument
    {
        public Guid Id { get { return new Guid("755D19D0-6A10-4205-9EB8-87AB0006B0DB"); } }
        public override string ToString() { return "TXT - Text file"; }
        public string DefaultExtension { get { return ".TXT"; } }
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
            // Null for the batch image file name makes IndexFormat.Files use the parts. For a
            // document with two parts the file has two lines, each starting with the document
            // number and then that part's page count and file name. WriteAllLines overwrites any
            // file already at that path.
            File.WriteAllLines(fileName, IndexTxt.Lines(document, null, parts));
        }

        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
