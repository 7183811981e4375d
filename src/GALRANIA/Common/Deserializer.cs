/*
 * Reads back, field by field and in the same order, what the matching writer wrote: fixed-size
 * ints, booleans and 16-byte GUIDs, BinaryReader length-prefixed UTF-8 strings, and counted
 * arrays, dictionaries and byte blocks whose counts are checked first. Paths have a leading
 * special-folder tag expanded, and passwords are unprotected with the current user's Windows data
 * protection key. Callers must read fields in exactly the order they were written, since nothing
 * in the stream names them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GALRANIA.Common
{
    /// <summary>
    /// Binary settings reader for what <see cref="Serializer"/> writes; the stream stays open.
    /// </summary>
    public class Deserializer : IDisposable
    {
        private readonly BinaryReader m_Reader;

        public Deserializer(Stream input)
        {
            // Passing true leaves the stream open when this reader is disposed, so the caller
            // still owns it.
            m_Reader = new BinaryReader(input, Encoding.UTF8, true);
        }

        public int ReadInt32() { return m_Reader.ReadInt32(); }

        public bool ReadBoolean() { return m_Reader.ReadBoolean(); }

        public Guid ReadGuid() { return new Guid(ReadBytes(16)); }

        public string ReadString() { return m_Reader.ReadString(); }

        public string[] ReadArrayString()
        {
            string[] values = new string[ReadCount()];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ReadString();
            }
            return values;
        }

        public IDictionary<Guid, byte[]> ReadDicoGuidByteArray()
        {
            IDictionary<Guid, byte[]> values = new Dictionary<Guid, byte[]>();
            for (int count = ReadCount(); 0 < count; count--)
            {
                Guid key = ReadGuid();
                // Each value is an Int32 count followed by that many bytes; a repeated key keeps
                // the last value read.
                values[key] = ReadBytes(ReadCount());
            }
            return values;
        }

        public string ReadPath()
        {
            return ExpandPathTag(ReadString());
        }

        public string ReadPassword()
        {
            // Only the same Windows user who protected the bytes can unprotect them; for anyone
            // else ProtectedData throws.
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(ReadBytes(ReadCount()), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Expands a leading %SpecialFolderName% (a name of Environment.SpecialFolder).
        /// </summary>
        public static string ExpandPathTag(string path)
        {
            if (null != path && path.StartsWith("%"))
            {
                int end = path.IndexOf('%', 1);
                Environment.SpecialFolder folder;
                if (0 < end && Enum.TryParse(path.Substring(1, end - 1), out folder))
                {
                    // For example, "%ApplicationData%\Foo" becomes the ApplicationData folder path
                    // followed by "\Foo"; an unknown name, or no closing %, leaves the path
                    // unchanged.
                    return Environment.GetFolderPath(folder) + path.Substring(end + 1);
                }
            }
            return path;
        }

        private int ReadCount()
        {
            int count = ReadInt32();
            // Rejects a negative count or one larger than the bytes left, since every element
            // takes at least one byte; the stream must support Length and Position.
            if (count < 0 || count > m_Reader.BaseStream.Length - m_Reader.BaseStream.Position)
            {
                throw new IOException("Deserialization: invalid length.");
            }
            return count;
        }

        private byte[] ReadBytes(int count)
        {
            byte[] bytes = m_Reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }

        public void Dispose()
        {
            m_Reader.Dispose();
        }
    }
}
