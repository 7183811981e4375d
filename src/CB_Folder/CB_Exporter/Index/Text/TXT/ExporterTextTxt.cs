/*
 * Produces full-text files by borrowing the host's page-to-text converter. StartBatch looks it up
 * among the exporters passed in, Page converts one page straight into the target file, and
 * Document converts every page into a temporary file and joins their text into one file.
 * StartBatch must run first, since both Page and Document use the converter it finds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CB_Folder_3._3;
using GALRANIA.Common;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index.Text.TXT
{
    /// <summary>
    /// Full text: each page is converted to text by the host's OCR converter.
    /// </summary>
    internal class ExporterTextTxt : ICBExporterText
    {
        private static readonly Guid s_OcrConverterId = new Guid("{6F0C8D2E-3B1A-4E57-9C64-A2B8D0F1E735}");

        /// <summary>
        /// Found in StartBatch; writes the recognised text of a page into a file.
        /// </summary>
        private IPageOutputConverter m_Ocr;

        public Guid Id { get { return new Guid("8910D305-8B5F-49b4-9817-B93A6F1305DE"); } }
        public override string ToString() { return "TXT - Text file"; }
        public string DefaultExtension { get { return ".TXT"; } }
        public bool IsCustomizable { get { return false; } }
        public void DeserializeSettings(Stream input) { IndexFormat.ReadVersion(input); }
        public void SerializeSettings(Stream output) { IndexFormat.WriteVersion(output); }

        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
        }

        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, string exportFolder)
        {
            // Cleared first so that a converter found for an earlier batch is not reused when this
            // batch's list lacks it.
            m_Ocr = null;
            foreach (IExporter exporter in exporters)
            {
                // Both the id and the interface must match; the first such exporter is used.
                if (exporter.Id.Equals(s_OcrConverterId) && (exporter is IPageOutputConverter))
                {
                    m_Ocr = exporter as IPageOutputConverter;
                    break;
                }
            }
            if (null == m_Ocr)
            {
                // Failing here stops the batch before any document is converted.
                throw new Exception("Cannot find OCR converter.");
            }
        }

        /// <summary>
        /// All pages' text in one file.
        /// </summary>
        public void Document(IDocument document, string fileName)
        {
            StringBuilder text = new StringBuilder();
            // Pages are numbered from 1 to PageCount; a document with no pages gets an empty file.
            for (int pageNo = 1; pageNo <= document.PageCount; pageNo++)
            {
                // Each page goes to its own temporary .TXT name, and the texts are appended with
                // no separator between pages.
                string pageFileName = TempDirectory.NewShortFileName(DefaultExtension);
                m_Ocr.Convert(document.GetPage(pageNo), pageFileName);
                text.Append(File.ReadAllText(pageFileName));
            }
            File.WriteAllText(fileName, text.ToString());
        }

        public void Page(IDocument document, IPage page, string fileName)
        {
            m_Ocr.Convert(page, fileName);
        }

        public void EndBatch(ReleaseResult result)
        {
        }
    }
}
