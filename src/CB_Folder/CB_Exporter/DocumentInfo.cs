using System.Collections.Generic;

namespace CB_Folder.CB_Exporter
{
    /// <summary>
    /// The files an image exporter made for one document (or batch).
    /// </summary>
    internal class DocumentInfo
    {
        private readonly List<FilePartInfo> m_Parts = new List<FilePartInfo>();

        public FilePartInfo[] Parts { get { return m_Parts.ToArray(); } }

        public void Append(FilePartInfo part) { m_Parts.Add(part); }
    }

    /// <summary>
    /// One written file: its temp name, its page count, its part name and, once saved, its file name.
    /// </summary>
    internal class FilePartInfo
    {
        public readonly string TempFileName;
        public readonly int PageCount;
        public string PartFileName = string.Empty;
        public string FileName = string.Empty;

        public FilePartInfo(string tempFileName, int pageCount)
        {
            TempFileName = tempFileName;
            PageCount = pageCount;
        }
    }
}
