/*
 * Keeps one activation record for the whole process. CreateInstance builds it and loads the stored
 * activation code from a per-id file under the user's application data folder. Save writes the
 * current code back to that file. CheckActivated asks the activation service about the code and
 * keeps its expiry flag, so IsExpired reflects only the last check. CreateInstance must run before
 * Instance is used.
 */
using System;
using System.IO;
using GALRANIA.Common;

namespace CB_Folder_3._3
{
    /// <summary>
    /// The connector's per-user activation data, saved for its string id.
    /// </summary>
    internal class ExportConnectorSettings
    {
        private readonly string m_StringId;
        private readonly int m_LicenseLevel;
        /// <summary>
        /// Stays false until CheckActivated runs.
        /// </summary>
        private bool m_Expired;

        internal static ExportConnectorSettings Instance { get; private set; }

        /// <summary>The host's serial number.</summary>
        internal string ExpressId { get; private set; }

        internal string ActivationCode { get; set; }

        internal bool IsExpired { get { return m_Expired; } }

        private ExportConnectorSettings(string stringId, string serialNumber, int licenseLevel)
        {
            m_StringId = stringId;
            m_LicenseLevel = licenseLevel;
            ExpressId = serialNumber;
            ActivationCode = string.Empty;
        }

        private static string FileName(string stringId)
        {
            // For id "X" the file is Activation.bin in the folder CB_X under the roaming
            // application data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CB_" + stringId, "Activation.bin");
        }

        /// <summary>
        /// Loads what was saved for stringId.
        /// </summary>
        internal static void CreateInstance(string stringId, string serialNumber, int licenseLevel)
        {
            // Instance is assigned before the file is read, so it already holds the new object,
            // with the empty code from the constructor, whether or not a code is loaded
            // afterwards.
            Instance = new ExportConnectorSettings(stringId, serialNumber, licenseLevel);
            string fileName = FileName(stringId);
            if (File.Exists(fileName))
            {
                using (FileStream input = File.OpenRead(fileName))
                using (Deserializer reader = new Deserializer(input))
                {
                    try
                    {
                        Instance.ActivationCode = reader.ReadPassword();
                    }
                    catch (Exception)
                    {
                        // A damaged file counts as no code
                    }
                }
            }
        }

        internal void Save()
        {
            string fileName = FileName(m_StringId);
            // File.Create fails when the folder is missing, and CreateDirectory does nothing if
            // the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            // Replaces any earlier file, so only the current code is kept.
            using (FileStream output = File.Create(fileName))
            using (Serializer writer = new Serializer(output))
            {
                writer.WritePassword(ActivationCode);
            }
        }

        /// <summary>
        /// Asks the activation service about the stored code.
        /// </summary>
        internal bool CheckActivated()
        {
            // Sends the id, serial number, code and license level together, so the answer depends
            // on all four.
            Activation.ActivationAnswer answer = Activation.ActivationService.Check(m_StringId, ExpressId, ActivationCode, m_LicenseLevel);
            m_Expired = answer.Expired;
            return answer.Activated;
        }
    }
}
