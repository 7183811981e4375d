// Part of the example host stand-in: a batch is a folder named as the batch; each subfolder
// (sorted) is a document, its image files (sorted) are the pages, and an optional index.txt holds
// Label=Value lines (the labels make the job's index fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kofax.Eclipse.Base;

namespace Host
{
    public class FolderBatch : IBatch, IJob
    {
        private readonly List<FolderDocument> m_Documents;

        public FolderBatch(string folder)
        {
            Name = Path.GetFileName(Path.GetFullPath(folder).TrimEnd('/'));
            m_Documents = Directory.GetDirectories(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select((f, i) => new FolderDocument(i + 1, f)).ToList();
            IndexFields = m_Documents.SelectMany(d => d.Index).Select(p => p.Key).Distinct().Select(l => new IndexField { Label = l }).ToArray();
        }

        public string Name { get; private set; }

        public int DocumentCount { get { return m_Documents.Count; } }

        public IDocument GetDocument(int number) { return m_Documents[number - 1]; }

        public IIndexField[] IndexFields { get; private set; }
    }

    public class IndexField : IIndexField
    {
        public string Label { get; set; }
    }

    public class FolderDocument : IDocument
    {
        private readonly List<FilePage> m_Pages;

        public FolderDocument(int number, string folder)
        {
            Number = number;
            m_Pages = Directory.GetFiles(folder).Where(f => "index.txt" != Path.GetFileName(f))
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => new FilePage(f)).ToList();
            string index = Path.Combine(folder, "index.txt");
            Index = (File.Exists(index) ? File.ReadAllLines(index) : new string[0]).Where(l => 0 < l.IndexOf('='))
                .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim())).ToList();
        }

        internal List<KeyValuePair<string, string>> Index { get; private set; }

        public int Number { get; private set; }

        public int PageCount { get { return m_Pages.Count; } }

        public IPage GetPage(int pageNumber) { return m_Pages[pageNumber - 1]; }

        public int IndexDataCount { get { return Index.Count; } }

        public string GetIndexDataLabel(int i) { return Index[i].Key; }

        public string GetIndexDataValue(int i) { return Index[i].Value; }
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
