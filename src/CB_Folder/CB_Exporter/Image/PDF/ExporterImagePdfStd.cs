/*
 * Offers a second PDF exporter under its own Id and display name. It reuses the batch, document
 * and page flow of ExporterImagePdf, but loads, stores and edits its settings through SettingsStd.
 * The inherited StartBatch picks the flavour, and Document and EndBatch call Write, which this
 * class overrides. Only when PDF/A is chosen do the pages go through the base post-processing.
 * Otherwise the flavour's temp file becomes the single part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using GALRANIA.Common.PdfLib;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// PDF by flavour and compliance only: the flavour's file as it is, made PDF/A when asked.
    /// </summary>
    internal class ExporterImagePdfStd : ExporterImagePdf
    {
        public override Guid Id { get { return new Guid("8E4D2A61-0C7B-4F35-9B18-6A3C5E7D9F20"); } }
        public override string ToString() { return "PDF - Portable Document Format (Standard)"; }

        public override void DeserializeSettings(Stream input)
        {
            m_Settings = SettingsStd.Deserialize(input);
        }

        public override void SerializeSettings(Stream output)
        {
            SettingsStd.Serialize(output, m_Settings);
        }

        public override void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel)
        {
            SettingsStd.Setup(m_Settings, exporters, job, indexFieldNames, releaseData, imageLevel);
        }

        /// <summary>
        /// The other settings keep their defaults: no bookmarks, no split, no passwords.
        /// </summary>
        protected override void Write(IList<IPage> pages, IList<KeyValuePair<string, int>> bookmarks, bool split, DocumentInfo info)
        {
            if (PdfWriter.Compliance.PdfA == m_Settings.Compliance)
            {
                base.Write(pages, bookmarks, split, info);
            }
            else
            {
                // The bookmarks and split flag are dropped here, and the part keeps an empty part
                // name. For example, three pages give one part with a PageCount of 3.
                info.Append(new FilePartInfo(Convert(pages), pages.Count));
            }
        }
    }
}
