using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index
{
    /// <summary>
    /// The TXT index format: one line per file of a document.
    /// </summary>
    internal static class IndexTxt
    {
        /// <summary>
        /// Document number, page count, image file name and index values; each quoted (a quote
        /// inside doubled) and comma separated.
        /// </summary>
        internal static List<string> Lines(IDocument document, string batchImageFileName, FilePartInfo[] parts)
        {
            List<string> lines = new List<string>();
            foreach (FilePartInfo part in IndexFormat.Files(document, batchImageFileName, parts))
            {
                List<string> values = new List<string> { document.Number.ToString(), part.PageCount.ToString(), part.FileName };
                for (int i = 0; i < document.IndexDataCount; i++)
                {
                    values.Add(document.GetIndexDataValue(i));
                }
                lines.Add("\"" + string.Join("\",\"", values.ConvertAll(value => value.Replace("\"", "\"\""))) + "\"");
            }
            return lines;
        }
    }
}
