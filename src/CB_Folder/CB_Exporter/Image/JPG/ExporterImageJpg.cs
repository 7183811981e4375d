using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GALRANIA.Common;
using static CB_Folder_3._3.FolderSettings;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.JPG
{
    /// <summary>
    /// A DorreNia "Image Only" JPG Exporter
    /// This implements <see cref="ICBExporterImage"/>
    /// implemenation
    /// </summary>
    internal class ExporterImageJpg : ICBExporterImage
    {
        /// <summary>
        /// Found in StartBatch, which fails when no matching converter is installed.
        /// </summary>
        private IPageOutputConverter m_JPG;
        private int m_ImageFileLevel;

        #region ICBExporterImage members
        public string StringId { get { return "ImageJPG"; } }
        public Guid Id { get { return new Guid("{FDCF8B3D-53CB-454c-B045-9CD88E8EC71A}"); } }
        public override string ToString() { return "JPG - JPEG Interchange Format"; }
        public DataType DataType { get { return DataType.Image; } }
        public string DefaultExtension
        {
            get
            {
                return ".JPG";
            }
        }
        public bool IsCustomizable { get { return false; } }

        /// <summary>
        /// Load the exporter's settings from the storage.
        /// </summary>
        /// <param name="input"></param>
        public void DeserializeSettings(Stream input)
        {
            // Settings hold only a version int of 0. Any read failure or version mismatch is
            // swallowed, so a bad or empty stream still loads.
            using (var reader = new GALRANIA.Common.Deserializer(input))
            {
                try
                {
                    if (reader.ReadInt32() != 0)
                    {
                        throw new Exception(StringId + ": Deserialization: Unexpected version.");
                    }
                }
                catch (Exception)
                {
                    // ignore exception since old GALRANIA composite exporters can't persist anyway...
                }
            }
        }

        /// <summary>
        /// save up the exporter's setting to persistent storage
        /// </summary>
        /// <param name="output">output stream to write the settings to.</param>
        public void SerializeSettings(Stream output)
        {
            using (var writer = new Serializer(output))
            {
                // Writes the version 0 that DeserializeSettings expects.
                writer.Write(0);
            }
        }

        private static readonly Guid s_JpgExporterId = new Guid("{cd232002-0fa5-4d13-bc79-10722434b54a}");

        /// <summary>
        /// This exporter has nothing to set up.
        /// </summary>
        /// <param name="exporters">a list of exporters available on the system.</param>
        /// <param name="job">The IJob object for the Project..</param>
        /// <param name="indexFieldNames">The index field names.</param>
        /// <param name="releaseData">The release values received from the IRelease object.</param>
        /// <param name="licenseData"></param>
        /// <param name="imageLevel">The image output level.</param>
        public void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, ImageLevel imageLevel)
        {
        }


        /// <summary>
        /// Initialize the exporter. The started time for export is also
        /// communicated to exporter.
        /// </summary>
        /// <param name="batch"> The current Batch instance.</param>
        /// <param name="exporters">The exporters installed on the system. The JPG converter is taken from them.</param>
        /// <param name="releaseData">The release values.</param>
        /// <param name="licenseData">The licence data.</param>
        /// <param name="exportStart">The start time of the export.</param>
        /// <param name="imageFileLevel">The image output level.</param>
        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, int imageFileLevel)
        {
            // Only the page level is accepted later in Document. Any other level fails per
            // document, not here.
            m_ImageFileLevel = imageFileLevel;
            m_JPG = null;

            // find the JPG converter
            foreach (IExporter exporter in exporters)
            {
                // The Id must match and the exporter must also implement IPageOutputConverter. An
                // Id match alone is skipped.
                if (exporter.Id.Equals(s_JpgExporterId) && (exporter is IPageOutputConverter))
                {
                    m_JPG = exporter as IPageOutputConverter;
                    break;
                }
            }
            if (null == m_JPG)
            {
                throw new Exception("Cannot find JPG converter.");
            }
        }

        /// <summary>
        /// Export a document page by page.
        /// </summary>
        /// <param name="document">The current Document instance.</param>
        /// <param name="documentExportTime">The start time of the current document.</param>
        /// <param name="indexFields">The index fields for the current document.</param>
        /// <returns>The exported file info.</returns>
        public DocumentInfo Document(IDocument document, DateTime documentExportTime, IDictionary<string, string> indexFields)
        {
            var documentInfo = new DocumentInfo();
            // Every page becomes its own file. A document with zero pages returns an empty
            // DocumentInfo.
            if ((int)ImageLevel.Page == m_ImageFileLevel)
            {
                // Image file
                for (int pageNo = 1; pageNo <= document.PageCount; pageNo++)
                {
                    SaveDocumentPart(documentInfo, document.GetPage(pageNo));
                }
            }
            else
            {
                // Unsupported level
                throw new Exception("Unexpected image level");
            }

            return documentInfo;
        }

        /// <summary>
        /// Called when all pages / documents of a batch are done.
        /// and we're about to release the batch
        /// </summary>
        /// <param name="result">The batch release result.</param>
        /// <returns>The summary of the export for the batch.</returns>
        public DocumentInfo EndBatch(ReleaseResult result)
        {
            return new DocumentInfo();
        }
        #endregion

        private void SaveDocumentPart(DocumentInfo documentInfo, IPage page)
        {
            // Reads the page's output file as a TIFF to check its colour mode. Bi-level pages get
            // a .TIF name, all others .JPG, though both go through the same converter.
            bool isBiLevel = (ColorMode.BiLevel == new Tiff(page.OutputFileName).ColorMode);
            string outputFile = TempDirectory.NewShortFileName(isBiLevel ? ".TIF" : DefaultExtension);

            // each of the input pages will be converted by Kofax to PNG/JPG/GIF etc
            m_JPG.Convert(page, outputFile);
            // Each output file holds exactly one page, hence the page count of 1.
            documentInfo.Append(new FilePartInfo(outputFile, 1));
        }
    }
}
