using System;
using System.Collections.Generic;
using System.IO;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter
{
    internal static class Utilities
    {
        /// <summary>
        /// Feeds the exporter its stored settings; one with none keeps its defaults.
        /// </summary>
        internal static void Deserialize(ICBExporter exporter, IDictionary<Guid, byte[]> exporterSettings)
        {
            byte[] data;
            if (exporterSettings.TryGetValue(exporter.Id, out data))
            {
                using (MemoryStream input = new MemoryStream(data))
                {
                    exporter.DeserializeSettings(input);
                }
            }
        }

        /// <summary>
        /// Stores the exporter's settings back.
        /// </summary>
        internal static void Serialize(ICBExporter exporter, IDictionary<Guid, byte[]> exporterSettings)
        {
            using (MemoryStream output = new MemoryStream())
            {
                exporter.SerializeSettings(output);
                exporterSettings[exporter.Id] = output.ToArray();
            }
        }

        /// <summary>
        /// The host's Major.Minor version.
        /// </summary>
        internal static string ExpressVer()
        {
            Version version = typeof(IReleaseScript).Assembly.GetName().Version;
            return string.Format("{0}.{1}", version.Major, version.Minor);
        }
    }
}
