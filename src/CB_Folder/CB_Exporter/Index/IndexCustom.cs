/*
 * Handles the Custom index format: reading and writing its saved template, letting the user edit
 * it, and turning the template into one line for a document. The line's tags come from the base
 * class's name tags for the batch, document and folder, plus ImageFileName, and
 * NameTemplate.Evaluate fills them in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CB_Folder_3._3;
using GALRANIA.Common;
using GALRANIA.Common.Forms;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index
{
    /// <summary>
    /// The Custom index format: one line per document from a user line template, with the tags
    /// of a document index name plus ImageFileName (the document's first file).
    /// </summary>
    internal class IndexCustom : EvaluateName
    {
        /// <summary>
        /// Three tags with quote-comma-quote text between them.
        /// </summary>
        internal const string DefaultTemplate = "<DocNumber>\",\"<ImageFileName>\",\"<IndexField[1]>";

        internal static string Read(Stream input)
        {
            using (Deserializer reader = new Deserializer(input))
            {
                try
                {
                    // Settings begin with a version number and only 0 is followed by a template,
                    // so any other number, or a short or unreadable stream, gives the default.
                    return 0 == reader.ReadInt32() ? reader.ReadString() : DefaultTemplate;
                }
                catch (Exception)
                {
                    return DefaultTemplate;
                }
            }
        }

        internal static void Write(Stream output, string template)
        {
            using (Serializer writer = new Serializer(output))
            {
                // Version 0 comes first, matching what Read expects.
                writer.Write(0);
                writer.Write(template);
            }
        }

        /// <summary>
        /// Asks for the line template; Cancel keeps it.
        /// </summary>
        internal static string Setup(string template)
        {
            using (InputDialog dialog = new InputDialog("Custom", "Index line template:", template))
            {
                return DialogResult.OK == dialog.ShowDialog() ? dialog.Value : template;
            }
        }

        internal static string Line(string template, IBatch batch, DateTime exportStart, string exportFolder, IDocument document, string batchImageFileName, FilePartInfo[] parts, DateTime exportTime, string inputFileName)
        {
            FilePartInfo[] files = IndexFormat.Files(document, batchImageFileName, parts);
            // This is the first file's name, or empty when the document has no files; its
            // extension is also what Tags receives.
            string imageFileName = 0 < files.Length ? files[0].FileName : string.Empty;
            List<string> indexValues = new List<string>();
            // Collects every index value of the document in its stored order.
            for (int i = 0; i < document.IndexDataCount; i++)
            {
                indexValues.Add(document.GetIndexDataValue(i));
            }
            Dictionary<string, Func<string, string>> tags = Folder(Document(Tags(batch.Name, exportStart, indexValues, 1, Path.GetExtension(imageFileName)), document.Number, document.PageCount, exportTime, inputFileName), exportFolder);
            // Dictionary.Add throws if a tag of this name is already present.
            tags.Add("ImageFileName", NameTemplate.Plain(imageFileName));
            try
            {
                return NameTemplate.Evaluate(template, tags);
            }
            catch (Exception exception)
            {
                // Only the message is kept; the new exception carries no inner exception.
                throw new Exception("Invalid index line template: " + exception.Message);
            }
        }
    }
}
