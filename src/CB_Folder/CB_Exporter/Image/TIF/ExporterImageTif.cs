using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder.CB_Exporter.Index;
using GALRANIA.Common;
using static CB_Folder_3._3.FolderSettings;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.TIF
{
    /// <summary>
    /// TIFF Exporter: one multipage file per batch or per document, or one file per page.
    /// This implements <see cref="ICBExporterImage"/>
    /// </summary>
    internal class ExporterImageTif : ICBExporterImage
    {
        private int m_ImageFileLevel;

        /// <summary>
        /// Page files kept until EndBatch at batch level
        /// </summary>
        private List<string> m_BatchPages;

        #region ICBExporterImage members
        public Guid Id { get { return new Guid("1C9B5F3A-7E2D-4A86-B054-3D8F6A2C1E97"); } }
        public override string ToString() { return "TIF - Tagged Image File Format"; }
        public string DefaultExtension { get { return ".TIF"; } }
        public bool IsCustomizable { get { return false; } }

        /// <summary>
        /// Load the exporter's settings: a version int of 0; a bad or empty stream still loads.
        /// </summary>
        public void DeserializeSettings(Stream input)
        {
            IndexFormat.ReadVersion(input);
        }

        /// <summary>
        /// Save the exporter's settings: version 0.
        /// </summary>
        public void SerializeSettings(Stream output)
        {
            IndexFormat.WriteVersion(output);
        }

        /// <summary>
        /// This exporter has nothing to set up.
        /// </summary>
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, ImageLevel imageLevel)
        {
        }

        /// <summary>
        /// Initialize the exporter for a batch at the image level given (0 batch, 1 document, 2 page).
        /// </summary>
        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, int imageFileLevel)
        {
            m_ImageFileLevel = imageFileLevel;
            m_BatchPages = new List<string>();
        }

        /// <summary>
        /// Export a document: its pages are TIFF files already.
        /// </summary>
        /// <returns>The exported file info (nothing at batch level).</returns>
        public DocumentInfo Document(IDocument document, DateTime documentExportTime, IDictionary<string, string> indexFields)
        {
            var documentInfo = new DocumentInfo();
            var pages = new List<string>();
            for (int pageNo = 1; pageNo <= document.PageCount; pageNo++)
            {
                pages.Add(document.GetPage(pageNo).OutputFileName);
            }

            if ((int)ImageLevel.Batch == m_ImageFileLevel)
            {
                m_BatchPages.AddRange(pages);
            }
            else if ((int)ImageLevel.Document == m_ImageFileLevel)
            {
                documentInfo.Append(Save(pages));
            }
            else if ((int)ImageLevel.Page == m_ImageFileLevel)
            {
                foreach (string page in pages)
                {
                    documentInfo.Append(Save(new[] { page }));
                }
            }
            else
            {
                throw new Exception("Unexpected image level");
            }

            return documentInfo;
        }

        /// <summary>
        /// At batch level, writes the kept pages as the batch's one part.
        /// </summary>
        public DocumentInfo EndBatch(ReleaseResult result)
        {
            var documentInfo = new DocumentInfo();
            if (0 != m_BatchPages.Count)
            {
                documentInfo.Append(Save(m_BatchPages));
            }
            return documentInfo;
        }
        #endregion

        /// <summary>
        /// Writes the pages into a new temp file (the connector moves it away).
        /// </summary>
        private FilePartInfo Save(IList<string> pages)
        {
            string outputFile = TempDirectory.NewShortFileName(DefaultExtension);
            Tiff.Merge(pages, outputFile);
            return new FilePartInfo(outputFile, pages.Count);
        }
    }
}
