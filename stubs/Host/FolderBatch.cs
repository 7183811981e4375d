// The example host's batch: a folder named as the batch; each subfolder (sorted) is a document,
// its image files (sorted) are the pages, and an optional index.txt holds Label=Value lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kofax.Eclipse.Base;

namespace Host
{
    public class FolderBatch : IBatch, IJob
    {
        private readonly List<FolderDocument> m_Documents = new List<FolderDocument>();

        public FolderBatch(string folder)
        {
            Name = Path.GetFileName(Path.GetFullPath(folder).TrimEnd('/', '\\'));
            foreach (string documentFolder in Directory.GetDirectories(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                m_Documents.Add(new FolderDocument(m_Documents.Count + 1, documentFolder));
            }
            IndexFields = m_Documents.SelectMany(d => d.Labels).Distinct().Select(l => (IIndexField)new IndexField(l)).ToArray();
        }

        public string Name { get; private set; }

        public int DocumentCount { get { return m_Documents.Count; } }

        public IDocument GetDocument(int number) { return m_Documents[number - 1]; }

        /// <summary>The job's index fields: the labels of the documents' index.txt files.</summary>
        public IIndexField[] IndexFields { get; private set; }
    }

    public class IndexField : IIndexField
    {
        public IndexField(string label) { Label = label; }

        public string Label { get; private set; }
    }

    public class FolderDocument : IDocument
    {
        private static readonly string[] s_ImageExtensions = { ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        private readonly List<FilePage> m_Pages;
        private readonly List<KeyValuePair<string, string>> m_Index = new List<KeyValuePair<string, string>>();

        public FolderDocument(int number, string folder)
        {
            Number = number;
            m_Pages = Directory.GetFiles(folder).Where(f => s_ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => new FilePage(f)).ToList();
            string index = Path.Combine(folder, "index.txt");
            if (File.Exists(index))
            {
                foreach (string line in File.ReadAllLines(index))
                {
                    int equal = line.IndexOf('=');
                    if (0 < equal)
                    {
                        m_Index.Add(new KeyValuePair<string, string>(line.Substring(0, equal).Trim(), line.Substring(equal + 1).Trim()));
                    }
                }
            }
        }

        internal IEnumerable<string> Labels { get { return m_Index.Select(p => p.Key); } }

        public int Number { get; private set; }

        public int PageCount { get { return m_Pages.Count; } }

        public IPage GetPage(int pageNumber) { return m_Pages[pageNumber - 1]; }

        public int IndexDataCount { get { return m_Index.Count; } }

        public string GetIndexDataLabel(int i) { return m_Index[i].Key; }

        public string GetIndexDataValue(int i) { return m_Index[i].Value; }
    }

    public class FilePage : IPageEx
    {
        public FilePage(string fileName)
        {
            OutputFileName = fileName;
            Properties = new Dictionary<string, string> { { "InputFileName", Path.GetFileName(fileName) } };
        }

        public string OutputFileName { get; private set; }

        public IDictionary<string, string> Properties { get; private set; }
    }
}
