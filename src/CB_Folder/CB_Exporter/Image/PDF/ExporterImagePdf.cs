using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using GALRANIA.Common;
using GALRANIA.Common.PdfLib;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// PDF with every option: the chosen flavour makes the PDF, then the settings are applied to
    /// it. One file per batch (pages kept until EndBatch), per document (split into parts when
    /// asked) or per page.
    /// </summary>
    internal class ExporterImagePdf : ICBExporterImage
    {
        protected PdfSettings m_Settings = new PdfSettings();
        private IExporterEx m_Flavour;
        private int m_ImageFileLevel;
        private IBatch m_Batch;
        private DateTime m_ExportStart;

        /// <summary>
        /// Batch level: the pages and the bookmarks (title, page index) kept until EndBatch.
        /// </summary>
        private List<IPage> m_Pages;
        private List<KeyValuePair<string, int>> m_Bookmarks;

        #region ICBExporterImage members
        public virtual Guid Id { get { return new Guid("C54A0141-B5B4-4b8f-A31B-3885473ABD94"); } }
        public override string ToString() { return "PDF - Portable Document Format"; }
        public string DefaultExtension { get { return ".PDF"; } }
        public bool IsCustomizable { get { return true; } }

        public virtual void DeserializeSettings(Stream input)
        {
            m_Settings = Settings.Deserialize(input);
        }

        public virtual void SerializeSettings(Stream output)
        {
            Settings.Serialize(output, m_Settings);
        }

        public virtual void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
            Settings.Setup(m_Settings, exporters, job, indexFieldNames, releaseData, imageLevel);
        }

        /// <summary>
        /// Finds the chosen flavour: one of the image-only ones or one of the host's exporters.
        /// </summary>
        public void StartBatch(IBatch batch, IList<IExporter> exporters, IDictionary<string, string> releaseData, IApplication licenseData, DateTime exportStart, int imageFileLevel)
        {
            m_Batch = batch;
            m_ExportStart = exportStart;
            m_ImageFileLevel = imageFileLevel;
            m_Pages = new List<IPage>();
            m_Bookmarks = new List<KeyValuePair<string, int>>();

            m_Flavour = null;
            List<IExporter> flavours = new List<IExporter>(exporters) { new ExporterImageImageOnlyPdf(), new ExporterImageImageOnlyPdfA() };
            foreach (IExporter exporter in flavours)
            {
                if (exporter.Id == m_Settings.Flavour && exporter is IExporterEx)
                {
                    m_Flavour = (IExporterEx)exporter;
                    break;
                }
            }
            if (null == m_Flavour)
            {
                throw new Exception("Cannot find PDF exporter.");
            }
        }

        public DocumentInfo Document(IDocument document, DateTime documentExportTime, IDictionary<string, string> indexFields)
        {
            DocumentInfo info = new DocumentInfo();
            List<IPage> pages = new List<IPage>();
            for (int pageNo = 1; pageNo <= document.PageCount; pageNo++)
            {
                pages.Add(document.GetPage(pageNo));
            }

            List<KeyValuePair<string, int>> bookmarks = new List<KeyValuePair<string, int>>();
            string title = Bookmark(document, documentExportTime);
            if (0 != title.Length)
            {
                bookmarks.Add(new KeyValuePair<string, int>(title, m_Pages.Count));
            }

            if ((int)FolderSettings.ImageLevel.Batch == m_ImageFileLevel)
            {
                m_Bookmarks.AddRange(bookmarks);
                m_Pages.AddRange(pages);
            }
            else if ((int)FolderSettings.ImageLevel.Document == m_ImageFileLevel)
            {
                Write(pages, bookmarks, m_Settings.SplitFile, info);
            }
            else
            {
                // Each page file gets the document's bookmark
                foreach (IPage page in pages)
                {
                    Write(new List<IPage> { page }, bookmarks, false, info);
                }
            }
            return info;
        }

        /// <summary>
        /// Batch level: the one part of the batch.
        /// </summary>
        public DocumentInfo EndBatch(ReleaseResult result)
        {
            DocumentInfo info = new DocumentInfo();
            if (ReleaseResult.OK == result && 0 != m_Pages.Count)
            {
                Write(m_Pages, m_Bookmarks, false, info);
            }
            return info;
        }
        #endregion

        /// <summary>
        /// The flavour writes the pages into a temporary PDF file.
        /// </summary>
        protected string Convert(IList<IPage> pages)
        {
            string fileName = TempDirectory.NewShortFileName(DefaultExtension);
            m_Flavour.Convert(pages, fileName);
            return fileName;
        }

        /// <summary>
        /// Appends the parts made of the pages: the flavour's PDF with the settings applied, split
        /// by size when asked. Parts are named by the PartName template when split, except a lone
        /// part with ClearPartName.
        /// </summary>
        protected virtual void Write(IList<IPage> pages, IList<KeyValuePair<string, int>> bookmarks, bool split, DocumentInfo info)
        {
            List<KeyValuePair<string, int>> parts = PdfWriter.Write(Convert(pages), m_Settings, bookmarks, split ? 1024L * m_Settings.MaximumFileSize : 0);
            for (int i = 0; i < parts.Count; i++)
            {
                FilePartInfo part = new FilePartInfo(parts[i].Key, parts[i].Value);
                if (split && !(m_Settings.ClearPartName && 1 == parts.Count))
                {
                    try
                    {
                        part.PartFileName = NameTemplate.Evaluate(m_Settings.PartName, new Dictionary<string, Func<string, string>> { { "PartNumber", NameTemplate.Plain((1 + i).ToString()) } });
                    }
                    catch (Exception)
                    {
                        throw new Exception("Invalid part name.");
                    }
                }
                info.Append(part);
            }
        }

        /// <summary>
        /// The document's bookmark title from the Bookmarks template; empty for none.
        /// </summary>
        private string Bookmark(IDocument document, DateTime exportTime)
        {
            List<string> indexValues = new List<string>();
            for (int i = 0; i < document.IndexDataCount; i++)
            {
                indexValues.Add(document.GetIndexDataValue(i));
            }
            string inputFileName = null;
            IPageEx firstPage = document.GetPage(1) as IPageEx;
            if (null != firstPage)
            {
                firstPage.Properties.TryGetValue("InputFileName", out inputFileName);
            }

            try
            {
                return BookmarkName.Evaluate(m_Settings.Bookmarks, m_Batch.Name, m_ExportStart, document.Number, document.PageCount, exportTime, indexValues, inputFileName ?? string.Empty, DefaultExtension);
            }
            catch (Exception)
            {
                throw new Exception("Invalid bookmark name.");
            }
        }

        /// <summary>
        /// A bookmark title offers the document tags.
        /// </summary>
        private class BookmarkName : EvaluateName
        {
            internal static string Evaluate(string template, string batchName, DateTime exportStart, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, string inputFileName, string extension)
            {
                return NameTemplate.Evaluate(template, Document(Tags(batchName, exportStart, indexValues, 1, extension), docNumber, pageCount, exportTime, inputFileName));
            }
        }
    }
}
