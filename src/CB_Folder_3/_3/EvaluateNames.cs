/*
 * Builds export file and folder names by running a template through NameTemplate.Evaluate with a
 * table of tag functions. The base class's static helpers first build a fresh dictionary of the
 * shared tags, then add document, folder and page tags to that same dictionary in a chain. Each
 * Evaluate*Name class picks which chain to run, so a template accepts only the tags its kind of
 * name offers, and any other tag throws. Each class exposes one shared Instance that holds no
 * state.
 */
using System;
using System.Collections.Generic;

namespace CB_Folder_3._3
{
    /// <summary>
    /// Tags every kind of name offers: BatchName, BatchExportTime[fmt], IndexField[n],
    /// SequenceCounter ("" for 1, else "_" and the counter) and FileTypeExtension.
    /// </summary>
    internal abstract class EvaluateName
    {
        /// <summary>
        /// Returns a new dictionary on every call, so the helpers below can add to it freely. The
        /// counter tag is empty for 1 and "_2" for 2, so only repeats of a name get a suffix.
        /// </summary>
        protected static Dictionary<string, Func<string, string>> Tags(string batchName, DateTime exportStart, IList<string> indexValues, int counter, string extension)
        {
            return new Dictionary<string, Func<string, string>>
            {
                { "BatchName", NameTemplate.Plain(batchName) },
                { "BatchExportTime", NameTemplate.Time(exportStart) },
                { "IndexField", NameTemplate.IndexField(indexValues) },
                { "SequenceCounter", NameTemplate.Plain(1 == counter ? string.Empty : "_" + counter) },
                { "FileTypeExtension", NameTemplate.Plain(extension) },
            };
        }

        /// <summary>Adds the tags of a document.</summary>
        protected static Dictionary<string, Func<string, string>> Document(Dictionary<string, Func<string, string>> tags, int docNumber, int pageCount, DateTime exportTime, string inputFileName)
        {
            // Dictionary.Add throws on a key that already exists, so each helper may run at most
            // once per tag table and only after Tags has built it.
            tags.Add("DocNumber", NameTemplate.Plain(docNumber.ToString()));
            // The width comes from the tag argument: with docNumber 7, <DocNumberWithZero[4]>
            // gives "0007", while a number wider than the argument stays unpadded.
            tags.Add("DocNumberWithZero", NameTemplate.WithZero(docNumber));
            tags.Add("PageCount", NameTemplate.Plain(pageCount.ToString()));
            tags.Add("DocumentExportTime", NameTemplate.Time(exportTime));
            tags.Add("InputFileName", NameTemplate.Plain(inputFileName));
            return tags;
        }

        /// <summary>
        /// Offered only to names that are built inside an export folder: the index names and the
        /// full-text names.
        /// </summary>
        protected static Dictionary<string, Func<string, string>> Folder(Dictionary<string, Func<string, string>> tags, string exportFolder)
        {
            tags.Add("ImageFileExportFolder", NameTemplate.Plain(exportFolder));
            return tags;
        }

        /// <summary>
        /// The name parameter lets one helper serve both the batch-wide page number and the page
        /// number within a document, giving for example PageNumber and PageNumberWithZero.
        /// </summary>
        protected static Dictionary<string, Func<string, string>> Page(Dictionary<string, Func<string, string>> tags, string name, int pageNumber)
        {
            // Plain tags reject any [arg], so the padded form must be asked for through the
            // WithZero tag.
            tags.Add(name, NameTemplate.Plain(pageNumber.ToString()));
            tags.Add(name + "WithZero", NameTemplate.WithZero(pageNumber));
            return tags;
        }
    }

    internal class EvaluateBatchIndexName : EvaluateName
    {
        /// <summary>
        /// The class has no fields, so the single instance can be shared by all callers.
        /// </summary>
        internal static readonly EvaluateBatchIndexName Instance = new EvaluateBatchIndexName();

        internal string Evaluate(string template, string exportFolder, string batchName, DateTime exportStart, IList<string> indexValues, int counter, string extension)
        {
            // Offers the shared tags and the export folder, with no document tags.
            return NameTemplate.Evaluate(template, Folder(Tags(batchName, exportStart, indexValues, counter, extension), exportFolder));
        }
    }

    internal class EvaluateBatchImageName : EvaluateName
    {
        internal static readonly EvaluateBatchImageName Instance = new EvaluateBatchImageName();

        /// <summary>
        /// Offers only the shared tags, so a batch image template that uses a document or folder
        /// tag throws.
        /// </summary>
        internal string Evaluate(string template, string batchName, DateTime exportStart, IList<string> indexValues, int counter, string extension)
        {
            return NameTemplate.Evaluate(template, Tags(batchName, exportStart, indexValues, counter, extension));
        }
    }

    internal class EvaluateDocumentImageName : EvaluateName
    {
        internal static readonly EvaluateDocumentImageName Instance = new EvaluateDocumentImageName();

        internal string Evaluate(string template, string batchName, DateTime exportStart, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, string partName, string inputFileName, int counter, string extension)
        {
            Dictionary<string, Func<string, string>> tags = Document(Tags(batchName, exportStart, indexValues, counter, extension), docNumber, pageCount, exportTime, inputFileName);
            // PartName is added here and nowhere else, so only document image names can use it.
            tags.Add("PartName", NameTemplate.Plain(partName));
            return NameTemplate.Evaluate(template, tags);
        }
    }

    internal class EvaluatePageImageName : EvaluateName
    {
        internal static readonly EvaluatePageImageName Instance = new EvaluatePageImageName();

        internal string Evaluate(string template, string batchName, DateTime exportStart, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, int pageNumber, string inputFileName, int counter, string extension)
        {
            // Adds PageNumber after the document tags, giving a page image name both the document
            // number and the page number within it.
            return NameTemplate.Evaluate(template, Page(Document(Tags(batchName, exportStart, indexValues, counter, extension), docNumber, pageCount, exportTime, inputFileName), "PageNumber", pageNumber));
        }
    }

    internal class EvaluateDocumentIndexName : EvaluateName
    {
        internal static readonly EvaluateDocumentIndexName Instance = new EvaluateDocumentIndexName();

        internal string Evaluate(string template, string exportFolder, string batchName, DateTime exportStart, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, string inputFileName, int counter, string extension)
        {
            // Offers the document tags together with the export folder, but no page numbers.
            return NameTemplate.Evaluate(template, Folder(Document(Tags(batchName, exportStart, indexValues, counter, extension), docNumber, pageCount, exportTime, inputFileName), exportFolder));
        }
    }

    internal class EvaluateDocumentFullTextName : EvaluateName
    {
        internal static readonly EvaluateDocumentFullTextName Instance = new EvaluateDocumentFullTextName();

        internal string Evaluate(string template, string exportFolder, string batchName, DateTime exportStart, int batchPageNumber, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, string inputFileName, int counter, string extension)
        {
            // BatchPageNumber counts pages across the whole batch, unlike PageNumber, which
            // restarts in each document.
            return NameTemplate.Evaluate(template, Page(Folder(Document(Tags(batchName, exportStart, indexValues, counter, extension), docNumber, pageCount, exportTime, inputFileName), exportFolder), "BatchPageNumber", batchPageNumber));
        }
    }

    internal class EvaluatePageFullTextName : EvaluateName
    {
        internal static readonly EvaluatePageFullTextName Instance = new EvaluatePageFullTextName();

        internal string Evaluate(string template, string exportFolder, string batchName, DateTime exportStart, int batchPageNumber, int docNumber, int pageCount, DateTime exportTime, IList<string> indexValues, int pageNumber, string inputFileName, int counter, string extension)
        {
            // The two Page calls use different names, so neither Add collides and both numbers and
            // their WithZero forms are offered.
            return NameTemplate.Evaluate(template, Page(Page(Folder(Document(Tags(batchName, exportStart, indexValues, counter, extension), docNumber, pageCount, exportTime, inputFileName), exportFolder), "BatchPageNumber", batchPageNumber), "PageNumber", pageNumber));
        }
    }
}
