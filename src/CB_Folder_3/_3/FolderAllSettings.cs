/*
 * Bundles a set of folder export settings with a map of opaque byte blobs keyed by Guid, and reads
 * or writes both through a versioned binary stream. Serialize writes a version number, then the
 * folder settings, then the map, and Deserialize reads them back in that same order. If reading
 * fails for any reason, both members fall back to fresh defaults and no error reaches the caller.
 */
using System;
using System.Collections.Generic;

using GALRANIA.Common;


namespace CB_Folder_3._3
{
    internal class FolderAllSettings : ISerializable
    {
        internal FolderSettings BaseSettings = new FolderSettings();
        internal IDictionary<Guid, byte[]> ExpressExportersSettings = new Dictionary<Guid, byte[]>();

        public Guid TypeId
        {
            get { return new Guid("{A8622BED-70B7-44BB-861D-10B93BB263DE}"); }
        }

        public string Label
        {
            get { return "Folder All"; }
        }

        public ISerializable Deserialize(Deserializer reader)
        {
            try
            {
                // Version 0 is the only layout accepted here. Any other tag throws into the catch
                // below, so an unknown or damaged stream produces default settings instead of an
                // exception.
                switch (reader.ReadInt32())
                {
                    case 0:
                        BaseSettings = (FolderSettings)(new FolderSettings().Deserialize(reader));
                        ExpressExportersSettings = reader.ReadDicoGuidByteArray();
                        break;
                    default:
                        throw new Exception("Deserialization: Unexpected version.");
                }
            }
            catch (Exception)
            {
                BaseSettings = new FolderSettings();
                ExpressExportersSettings = new Dictionary<Guid, byte[]>();
            }
            return this;
        }

        public void Serialize(Serializer writer)
        {
            writer.Write(0);
            BaseSettings.Serialize(writer);
            writer.Write(ExpressExportersSettings);
        }
    }
}
