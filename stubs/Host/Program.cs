// The example host: a stand-in for the document-capture program that loads the connector. It does
// the host's part of a setup and of a release, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using Kofax.Eclipse.Base;

namespace Host
{
    public static class Program
    {
        /// <summary>Host.exe setup|release &lt;settings file&gt; &lt;batch folder&gt;</summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (3 != args.Length || ("setup" != args[0] && "release" != args[0]))
            {
                Console.Error.WriteLine("Usage: Host.exe setup|release <settings file> <batch folder>");
                return 2;
            }
            try
            {
                IReleaseScript2 connector = new CB_Folder_3._3.ExportConnector();
                if ("setup" == args[0])
                {
                    Setup(connector, args[1], args[2]);
                    Console.WriteLine("Settings saved: {0}", args[1]);
                }
                else
                {
                    FolderBatch batch = Release(connector, args[1], args[2]);
                    Console.WriteLine("Batch {0} exported: {1} documents.", batch.Name, batch.DocumentCount);
                }
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Error: {0}", exception.Message);
                return 1;
            }
        }

        /// <summary>
        /// Loads the settings (empty when the file is new), lets the connector's window change them
        /// and saves them back.
        /// </summary>
        public static void Setup(IReleaseScript2 connector, string settingsFile, string batchFolder)
        {
            FolderBatch batch = new FolderBatch(batchFolder);
            LoadSettings(connector, settingsFile);
            IList<IExporter> exporters = HostExporters.Create();
            connector.CustomizeSettings(exporters, batch, HostApplication.Instance);
            connector.Setup(exporters, batch, new Dictionary<string, string>(), HostApplication.Instance);
            using (FileStream output = File.Create(settingsFile))
            {
                connector.SerializeSettings(output);
            }
        }

        /// <summary>
        /// Releases the batch folder; a failure ends the batch and the release as FAILED and is
        /// thrown on.
        /// </summary>
        public static FolderBatch Release(IReleaseScript2 connector, string settingsFile, string batchFolder)
        {
            FolderBatch batch = new FolderBatch(batchFolder);
            LoadSettings(connector, settingsFile);
            IList<IExporter> exporters = HostExporters.Create();
            connector.CustomizeSettings(exporters, batch, HostApplication.Instance);
            object release = null;
            try
            {
                release = connector.StartRelease(exporters, batch.IndexFields, new Dictionary<string, string>(), HostApplication.Instance);
                object handle = connector.StartBatch(batch);
                try
                {
                    for (int i = 1; i <= batch.DocumentCount; i++)
                    {
                        connector.Release(batch.GetDocument(i));
                    }
                }
                catch (Exception)
                {
                    connector.EndBatch(batch, handle, ReleaseResult.FAILED);
                    throw;
                }
                connector.EndBatch(batch, handle, ReleaseResult.OK);
            }
            catch (Exception)
            {
                connector.EndRelease(release, ReleaseResult.FAILED);
                throw;
            }
            connector.EndRelease(release, ReleaseResult.OK);
            return batch;
        }

        private static void LoadSettings(IReleaseScript2 connector, string settingsFile)
        {
            using (Stream input = File.Exists(settingsFile) ? (Stream)File.OpenRead(settingsFile) : new MemoryStream())
            {
                connector.DeserializeSettings(input);
            }
        }
    }

    /// <summary>The licence data the host hands to its connectors.</summary>
    public class HostApplication : IApplication
    {
        public static readonly HostApplication Instance = new HostApplication();

        public string SerialNumber { get { return "EXAMPLE-HOST-0001"; } }

        public int LicenseLevel { get { return 1; } }
    }
}
