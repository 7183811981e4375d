/*
 * Holds small static helpers: a batch's total page count, a stable export date kept in release
 * data, the host's license level, and deleting a file that may be absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Kofax.Eclipse.Base;

namespace GALRANIA.Common
{
    public static class Utilities
    {
        private const string ExportDateKey = "ExportDate";

        public static int BatchPageCount(IBatch batch)
        {
            int count = 0;
            // Documents are numbered from 1 to DocumentCount inclusive.
            for (int i = 1; i <= batch.DocumentCount; i++)
            {
                count += batch.GetDocument(i).PageCount;
            }
            return count;
        }

        /// <summary>
        /// The export date kept in releaseData; when absent, now is stored there first.
        /// </summary>
        public static DateTime ExportDate(IDictionary<string, string> releaseData)
        {
            string value;
            if (!releaseData.TryGetValue(ExportDateKey, out value))
            {
                // The round-trip "o" format, parsed back with RoundtripKind, keeps full precision
                // and the local Kind, so each later call returns the same instant.
                value = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
                releaseData[ExportDateKey] = value;
            }
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public static int LicenseLevel(IApplication licenseData)
        {
            return licenseData.LicenseLevel;
        }

        public static void DeleteFile(string fileName)
        {
            // A missing file is not an error here.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
        }
    }
}
