/*
 * Writes the XML index layout that the batch and per-document XML exporters share. Create opens an
 * indented writer on a file. Document writes one Document element with Number and PageCount
 * attributes, an IndexField child per index value labelled with its field, and a File child per
 * listed file.
 */
using System.Xml;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index
{
    /// <summary>
    /// The XML index format: an element per document with its index fields and files.
    /// </summary>
    internal static class IndexXml
    {
        internal static XmlWriter Create(string fileName)
        {
            return XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true });
        }

        internal static void Document(XmlWriter writer, IDocument document, string batchImageFileName, FilePartInfo[] parts)
        {
            writer.WriteStartElement("Document");
            writer.WriteAttributeString("Number", document.Number.ToString());
            writer.WriteAttributeString("PageCount", document.PageCount.ToString());
            for (int i = 0; i < document.IndexDataCount; i++)
            {
                writer.WriteStartElement("IndexField");
                writer.WriteAttributeString("Label", document.GetIndexDataLabel(i));
                writer.WriteString(document.GetIndexDataValue(i));
                writer.WriteEndElement();
            }
            // With a batch image file name, a single File element names that file with the
            // document's whole page count; otherwise there is one File element per part.
            foreach (FilePartInfo part in IndexFormat.Files(document, batchImageFileName, parts))
            {
                writer.WriteStartElement("File");
                writer.WriteAttributeString("PageCount", part.PageCount.ToString());
                writer.WriteString(part.FileName);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
