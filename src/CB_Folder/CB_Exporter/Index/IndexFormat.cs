using System;
using System.IO;
using GALRANIA.Common;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Index
{
    /// <summary>
    /// What the index and text exporters share: settings holding only a version, and the files a
    /// document is listed with.
    /// </summary>
    internal static class IndexFormat
    {
        /// <summary>
        /// A bad or empty stream is ignored, as the other exporters do, so the defaults stay.
        /// </summary>
        internal static bool ReadVersion(Stream input)
        {
            using (Deserializer reader = new Deserializer(input))
            {
                try
                {
                    return 0 == reader.ReadInt32();
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        internal static void WriteVersion(Stream output)
        {
            using (Serializer writer = new Serializer(output))
            {
                writer.Write(0);
            }
        }

        /// <summary>
        /// The batch image file at batch level (its parts are made only at EndBatch), else the parts.
        /// </summary>
        internal static FilePartInfo[] Files(IDocument document, string batchImageFileName, FilePartInfo[] parts)
        {
            if (string.IsNullOrEmpty(batchImageFileName))
            {
                return parts;
            }
            FilePartInfo part = new FilePartInfo(string.Empty, document.PageCount);
            part.FileName = batchImageFileName;
            return new FilePartInfo[] { part };
        }
    }
}
