/*
 * Writes settings as a binary sequence that the matching reader reads back in the same order: ints
 * and booleans through BinaryWriter, GUIDs as their 16 raw bytes, strings length-prefixed in
 * UTF-8, and arrays, byte blocks and dictionaries preceded by an Int32 count. Null strings,
 * arrays, byte blocks and passwords are written as empty, so they read back empty rather than
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GALRANIA.Common
{
    /// <summary>
    /// Binary settings writer; the stream stays open when the serializer is disposed.
    /// </summary>
    public class Serializer : IDisposable
    {
        private readonly BinaryWriter m_Writer;

        public Serializer(Stream output)
        {
            // Passing true for leaveOpen keeps the caller's stream open after Dispose.
            m_Writer = new BinaryWriter(output, Encoding.UTF8, true);
        }

        public void Write(int value) { m_Writer.Write(value); }

        public void Write(bool value) { m_Writer.Write(value); }

        /// <summary>
        /// No length prefix is written: the reader takes exactly 16 bytes back.
        /// </summary>
        public void Write(Guid value) { m_Writer.Write(value.ToByteArray()); }

        /// <summary>A null string is written as empty.</summary>
        public void Write(string value) { m_Writer.Write(value ?? string.Empty); }

        public void Write(string[] values)
        {
            values = values ?? new string[0];
            Write(values.Length);
            foreach (string value in values)
            {
                Write(value);
            }
        }

        public void Write(byte[] value)
        {
            value = value ?? new byte[0];
            Write(value.Length);
            m_Writer.Write(value);
        }

        public void Write(IDictionary<Guid, byte[]> values)
        {
            Write(values.Count);
            foreach (KeyValuePair<Guid, byte[]> pair in values)
            {
                Write(pair.Key);
                Write(pair.Value);
            }
        }

        /// <summary>
        /// Writes a path; a path starting with a special folder is stored as its %Tag%.
        /// </summary>
        public void WritePath(string path)
        {
            path = path ?? string.Empty;
            string bestFolder = string.Empty;
            string bestTag = null;
            foreach (Environment.SpecialFolder folder in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                string folderPath = Environment.GetFolderPath(folder).TrimEnd('\\', '/');
                // Keeps the longest matching folder, matched only up to a separator so that
                // C:\Data does not match C:\Database; with equal lengths the later enum value
                // wins. For example, if ApplicationData lies inside the user profile, a path under
                // it is stored as %ApplicationData% followed by the rest of the path.
                if (0 < folderPath.Length && folderPath.Length >= bestFolder.Length && path.StartsWith(folderPath, StringComparison.OrdinalIgnoreCase) &&
                    (path.Length == folderPath.Length || '\\' == path[folderPath.Length] || '/' == path[folderPath.Length]))
                {
                    bestFolder = folderPath;
                    bestTag = "%" + folder + "%";
                }
            }
            Write(null == bestTag ? path : bestTag + path.Substring(bestFolder.Length));
        }

        /// <summary>
        /// Writes a password protected for the current user, never as plain text.
        /// </summary>
        public void WritePassword(string password)
        {
            // The bytes are bound to the current Windows user, so another user cannot read them
            // back.
            Write(ProtectedData.Protect(Encoding.UTF8.GetBytes(password ?? string.Empty), null, DataProtectionScope.CurrentUser));
        }

        public void Dispose()
        {
            // Flushing before disposing pushes buffered bytes into the stream, which stays open.
            m_Writer.Flush();
            m_Writer.Dispose();
        }
    }
}
