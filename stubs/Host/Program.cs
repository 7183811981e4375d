// Part of the example host stand-in: the capture program that loads the connector; it does the
// host's part of a setup and of a release, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using Kofax.Eclipse.Base;

namespace Host
{
    public static class Program
    {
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
                }
                else
                {
                    Release(connector, args[1], args[2]);
                }
                Console.WriteLine("setup" == args[0] ? "Settings saved: " + args[1] : "Batch exported: " + args[2]);
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("Error: {0}", exception.Message);
                return 1;
            }
        }

        /// <summary>Runs the connector's window on the settings (empty when new) and saves them.</summary>
        public static void Setup(IReleaseScript2 connector, string settingsFile, string batchFolder)
        {
            FolderBatch batch = Load(connector, settingsFile, batchFolder);
            connector.Setup(HostExporters.Create(), batch, new Dictionary<string, string>(), HostApplication.Instance);
            using (FileStream output = File.Create(settingsFile))
            {
                connector.SerializeSettings(output);
            }
        }

        /// <summary>Releases the batch; a failure ends it as FAILED and is thrown on.</summary>
        public static FolderBatch Release(IReleaseScript2 connector, string settingsFile, string batchFolder)
        {
            FolderBatch batch = Load(connector, settingsFile, batchFolder);
            object release = null;
            try
            {
                release = connector.StartRelease(HostExporters.Create(), batch.IndexFields, new Dictionary<string, string>(), HostApplication.Instance);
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

        private static FolderBatch Load(IReleaseScript2 connector, string settingsFile, string batchFolder)
        {
            FolderBatch batch = new FolderBatch(batchFolder);
            using (Stream input = File.Exists(settingsFile) ? (Stream)File.OpenRead(settingsFile) : new MemoryStream())
            {
                connector.DeserializeSettings(input);
            }
            connector.CustomizeSettings(HostExporters.Create(), batch, HostApplication.Instance);
            return batch;
        }
    }

    public class HostApplication : IApplication
    {
        public static readonly HostApplication Instance = new HostApplication();

        /// <summary>
        /// A fixed serial number and license level 1; a real host reports those of its own
        /// installation.
        /// </summary>
        public string SerialNumber { get { return "EXAMPLE-HOST-0001"; } }

        public int LicenseLevel { get { return 1; } }
    }
}
