using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CB_Folder_3._3;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter
{
    /// <summary>
    /// An exporter the connector offers; ToString() is the name shown in the setup dialog.
    /// </summary>
    internal interface ICBExporter
    {
        Guid Id { get; }
        string DefaultExtension { get; }
        bool IsCustomizable { get; }
        void DeserializeSettings(Stream input);
        void SerializeSettings(Stream output);
        void Setup(IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, IApplication licenseData, FolderSettings.ImageLevel imageLevel);
    }
}
