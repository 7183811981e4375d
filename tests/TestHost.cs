/*
 * Test helpers that build batch folders from the sample batch and round-trip FolderSettings
 * through a file with Serializer and Deserializer. They hand those settings to Host.Program's
 * Release and Setup, each time with a new ExportConnector. WhenShown and Find drive modal dialogs
 * from a timer, and Files lists the exported output for comparison. The assembly attribute makes
 * the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CB_Folder_3._3;
using GALRANIA.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CB_Folder_Ext.Tests
{
    /// <summary>
    /// Drives the connector as the example host does.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>The sample batch that ships with the example host.</summary>
        internal static string SampleBatch
        {
            // Resolved beside the test assembly's base directory, not the current directory.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBatch"); }
        }

        internal static string NewFolder()
        {
            // Each call makes a new GUID-named folder under FolderTests, so tests never share
            // output; nothing here deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "FolderTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A batch folder named batchName: one document per entry, with that many pages copied
        /// from the sample batch's pages, and index.txt "Name=Doc{n}" and "Code=" lines.
        /// </summary>
        internal static string MakeBatch(string batchName, params int[] pagesPerDocument)
        {
            // Page files are every file in every subfolder of the sample batch except index.txt,
            // sorted ordinally so the copy order is the same on each run.
            string[] pages = Directory.GetDirectories(SampleBatch).SelectMany(d => Directory.GetFiles(d))
                .Where(f => "index.txt" != Path.GetFileName(f)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            string batch = Path.Combine(NewFolder(), batchName);
            for (int d = 0; d < pagesPerDocument.Length; d++)
            {
                // Documents are named Doc001, Doc002 and so on.
                string document = Path.Combine(batch, string.Format("Doc{0:D3}", d + 1));
                Directory.CreateDirectory(document);
                for (int p = 0; p < pagesPerDocument[d]; p++)
                {
                    // Pages cycle through the sample: with 3 sample pages, a 5-page document takes
                    // sample pages 0, 1, 2, 0, 1.
                    string page = pages[p % pages.Length];
                    // Copies are named 001, 002 and so on, keeping the sample page's extension.
                    File.Copy(page, Path.Combine(document, string.Format("{0:D3}{1}", p + 1, Path.GetExtension(page))));
                }
                // The first document gets "Name=Doc1" and "Code=C1".
                File.WriteAllLines(Path.Combine(document, "index.txt"), new[] { "Name=Doc" + (d + 1), "Code=C" + (d + 1) });
            }
            return batch;
        }

        /// <summary>The default settings, exporting into exportFolder.</summary>
        internal static FolderSettings Settings(string exportFolder)
        {
            // The defaults come from deserializing an empty stream.
            FolderSettings settings = (FolderSettings)new FolderSettings().Deserialize(new Deserializer(new MemoryStream()));
            settings.ExportFolder = exportFolder;
            return settings;
        }

        internal static string SaveSettings(FolderSettings settings)
        {
            // Each save gets its own new folder, so settings files never overwrite one another.
            string fileName = Path.Combine(NewFolder(), "settings.bin");
            using (FileStream output = File.Create(fileName))
            {
                settings.Serialize(new Serializer(output));
            }
            return fileName;
        }

        internal static FolderSettings LoadSettings(string fileName)
        {
            using (FileStream input = File.OpenRead(fileName))
            {
                return (FolderSettings)new FolderSettings().Deserialize(new Deserializer(input));
            }
        }

        /// <summary>Host.exe release: throws the connector's error.</summary>
        internal static void Release(FolderSettings settings, string batchFolder)
        {
            // The settings reach the host as a file path, the same way Setup passes them.
            Host.Program.Release(new ExportConnector(), SaveSettings(settings), batchFolder);
        }

        /// <summary>Host.exe setup: returns the settings the host saved.</summary>
        internal static FolderSettings Setup(FolderSettings settings, string batchFolder)
        {
            string fileName = SaveSettings(settings);
            Host.Program.Setup(new ExportConnector(), fileName, batchFolder);
            // Setup may rewrite the file, so reading it back gives what the host saved.
            return LoadSettings(fileName);
        }

        /// <summary>Runs action on the next dialog shown (from inside its modal loop).</summary>
        internal static void WhenShown(Action<Form> action)
        {
            // The count before the dialog opens is the index the new form will have in OpenForms.
            int count = Application.OpenForms.Count;
            // A Windows Forms timer ticks on the UI thread, so it keeps firing inside the modal
            // loop of the dialog's ShowDialog.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Keep waiting until a new form exists and is visible.
                if (Application.OpenForms.Count <= count || !Application.OpenForms[count].Visible)
                {
                    return;
                }
                // Stopped before the action runs, so it runs once even if the action closes the
                // dialog.
                timer.Stop();
                timer.Dispose();
                action(Application.OpenForms[count]);
            };
            timer.Start();
        }

        /// <summary>The control named name in form.</summary>
        internal static T Find<T>(Control form, string name) where T : Control
        {
            // Searches child controls recursively; Single throws unless exactly one control has
            // the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>All files under folder, relative, "/" separated, sorted.</summary>
        internal static string[] Files(string folder)
        {
            // The substring drops the folder and its separator, and backslashes become "/", so the
            // lists compare the same on every platform.
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1).Replace('\\', '/')).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }
    }
}
