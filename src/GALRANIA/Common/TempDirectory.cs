using System;
using System.IO;

namespace GALRANIA.Common
{
    /// <summary>
    /// A fresh folder for this run under the system temp folder.
    /// </summary>
    public static class TempDirectory
    {
        private static string s_Folder;
        private static int s_Highest;
        private static int s_Count;

        public static void Open(string name, int highest)
        {
            Close();
            s_Folder = Path.Combine(Path.GetTempPath(), name + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_Folder);
            s_Highest = highest;
            s_Count = 0;
        }

        /// <summary>
        /// A new unused path in the folder, named by a counted-up number.
        /// </summary>
        public static string NewShortFileName(string extension)
        {
            for (; ; )
            {
                if (s_Highest <= s_Count)
                {
                    throw new IOException("No more temporary file names.");
                }
                string fileName = Path.Combine(s_Folder, (++s_Count).ToString() + extension);
                if (!File.Exists(fileName))
                {
                    return fileName;
                }
            }
        }

        public static void Close()
        {
            if (null != s_Folder && Directory.Exists(s_Folder))
            {
                Directory.Delete(s_Folder, true);
            }
            s_Folder = null;
        }
    }
}
