using System;
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3
{
    internal class StampedDocument : IDocument
    {
        private readonly IDocument m_Document;

        internal StampedDocument(IDocument document)
        {
            m_Document = document;
        }

        public int Number { get { return m_Document.Number; } }

        public int PageCount { get { return m_Document.PageCount; } }

        public IPage GetPage(int pageNumber) { throw new NotImplementedException(); }

        public int IndexDataCount { get { return m_Document.IndexDataCount; } }

        public string GetIndexDataLabel(int i) { return m_Document.GetIndexDataLabel(i); }

        public string GetIndexDataValue(int i) { return m_Document.GetIndexDataValue(i); }
    }
}
