using System.Collections.Generic;
using GALRANIA.Common;
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3
{
    /// <summary>
    /// Forwards a document; each page, once and when first asked for, is converted by the host's
    /// file type converter into a temp TIFF file.
    /// </summary>
    internal class NormalizedDocument : ConvertedDocument
    {
        private readonly IPageOutputConverter m_Converter;

        internal NormalizedDocument(IPageOutputConverter converter, IDocument document)
            : base(document)
        {
            m_Converter = converter;
        }

        protected override void Convert(IPage page, string fileName)
        {
            m_Converter.Convert(page, fileName);
        }
    }

    /// <summary>
    /// Forwards a document; each page, once and when first asked for, is converted into a temp
    /// TIFF file.
    /// </summary>
    internal abstract class ConvertedDocument : IDocument
    {
        private readonly IDocument m_Document;
        private readonly IPage[] m_Pages;

        protected ConvertedDocument(IDocument document)
        {
            m_Document = document;
            m_Pages = new IPage[document.PageCount];
        }

        public int Number { get { return m_Document.Number; } }

        public int PageCount { get { return m_Document.PageCount; } }

        public IPage GetPage(int pageNumber)
        {
            if (null == m_Pages[pageNumber - 1])
            {
                IPage page = m_Document.GetPage(pageNumber);
                string fileName = TempDirectory.NewShortFileName(".TIF");
                Convert(page, fileName);
                m_Pages[pageNumber - 1] = new ConvertedPage(page, fileName);
            }
            return m_Pages[pageNumber - 1];
        }

        public int IndexDataCount { get { return m_Document.IndexDataCount; } }

        public string GetIndexDataLabel(int i) { return m_Document.GetIndexDataLabel(i); }

        public string GetIndexDataValue(int i) { return m_Document.GetIndexDataValue(i); }

        /// <summary>
        /// Writes the page's image into fileName.
        /// </summary>
        protected abstract void Convert(IPage page, string fileName);
    }

    /// <summary>
    /// A page whose image is another file; the properties are the original page's.
    /// </summary>
    internal class ConvertedPage : IPageEx
    {
        private readonly IPage m_Page;
        private readonly string m_OutputFileName;

        internal ConvertedPage(IPage page, string outputFileName)
        {
            m_Page = page;
            m_OutputFileName = outputFileName;
        }

        public string OutputFileName { get { return m_OutputFileName; } }

        public IDictionary<string, string> Properties
        {
            get
            {
                IPageEx page = m_Page as IPageEx;
                return null == page ? new Dictionary<string, string>() : page.Properties;
            }
        }
    }
}
