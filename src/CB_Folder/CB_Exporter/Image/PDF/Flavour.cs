/*
 * Pairs a document-level exporter with the label a setup list shows. Id and IsCustomizable read
 * through to the exporter, and ToString gives the label. Setup runs the exporter's own setup with
 * the job and release data captured at construction. Compliance is a settable value kept alongside
 * and is not passed to the exporter.
 */
using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;
using GALRANIA.Common.PdfLib;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    /// <summary>
    /// A PDF flavour offered in the setup dialogs: a document-level exporter under a label.
    /// </summary>
    internal class Flavour
    {
        private readonly string m_Label;
        private readonly IExporterEx m_Exporter;
        private readonly IJob m_Job;
        private readonly IDictionary<string, string> m_ReleaseData;

        internal Flavour(string label, IExporterEx exporter, IJob job, IDictionary<string, string> releaseData)
        {
            m_Label = label;
            m_Exporter = exporter;
            m_Job = job;
            m_ReleaseData = releaseData;
        }

        internal Guid Id { get { return m_Exporter.Id; } }

        internal bool IsCustomizable { get { return m_Exporter.IsCustomizable; } }

        internal PdfWriter.Compliance Compliance { get; set; }

        /// <summary>
        /// Runs the exporter's own setup.
        /// </summary>
        internal void Setup(bool flag)
        {
            m_Exporter.Setup(m_Job, m_ReleaseData, flag);
        }

        public override string ToString()
        {
            return m_Label;
        }
    }
}
