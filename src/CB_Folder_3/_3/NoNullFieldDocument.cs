/*
 * Wraps a host document and passes its members through unchanged, except that a null index label
 * or value from the wrapped document becomes an empty string.
 */
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3
{
    /// <summary>
    /// Forwards a document; null index values become "".
    /// </summary>
    internal class NoNullFieldDocument : IDocument
    {
        private readonly IDocument m_Document;

        internal NoNullFieldDocument(IDocument document)
        {
            m_Document = document;
        }

        public int Number { get { return m_Document.Number; } }

        public int PageCount { get { return m_Document.PageCount; } }

        public IPage GetPage(int pageNumber) { return m_Document.GetPage(pageNumber); }

        public int IndexDataCount { get { return m_Document.IndexDataCount; } }

        /// <summary>
        /// Only the returned string is replaced. The index goes through unchanged, so an
        /// out-of-range index is handled by the wrapped document.
        /// </summary>
        public string GetIndexDataLabel(int i) { return m_Document.GetIndexDataLabel(i) ?? string.Empty; }

        public string GetIndexDataValue(int i) { return m_Document.GetIndexDataValue(i) ?? string.Empty; }
    }
}
