/*
 * Holds the folder export options: an output folder, a backup folder, and create flags, file types
 * and name templates for image, trigger, batch index, document index and full-text files, plus
 * opaque per-exporter blobs keyed by Guid. Deserialize reads a leading version tag from 0 to 4 and
 * then each older layout, filling the fields that layout lacks with fixed values. Serialize always
 * writes the version 4 layout, so settings are upgraded the next time they are saved. Setup
 * creates and saves the connector settings instance, then opens the setup dialog on this object.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GALRANIA.Common;
using GALRANIA.Common.Forms;

using Kofax.Eclipse.Base;

using System.Windows.Forms;

namespace CB_Folder_3._3
{
    internal class FolderSettings : ISerializable
    {
        /// <summary>
        /// The folder tag is expanded once, when the object is constructed. The catch in
        /// Deserialize repeats this same expression.
        /// </summary>
        internal string ExportFolder = Deserializer.ExpandPathTag(@"%DesktopDirectory%\CaptureBites after Export");

        internal bool ImageFileCreate = true;
        internal ImageLevel ImageFileLevel = ImageLevel.Document;
        internal Guid ImageFileType = new Guid("{C54A0141-B5B4-4b8f-A31B-3885473ABD94}");
        /// <summary>
        /// The angle-bracket tokens and the quoted backslash are template text that is stored and
        /// round-tripped verbatim, with no parsing in this class.
        /// </summary>
        internal string ImageFileName = @"<BatchName>""\""<DocNumberWithZero[8]><SequenceCounter><FileTypeExtension>";

        internal string BackupFolder = string.Empty;

        internal bool BatchTriggerCreate = false;
        internal Guid BatchTriggerFileType = new Guid("{627137CD-E21B-497b-8A12-5A86FFC2AAAA}");
        internal string BatchTriggerFileName = @"<ImageFileExportFolder>""\""<BatchName><FileTypeExtension>";

        internal bool BatchIndexCreate = false;
        internal Guid BatchIndexFileType =  new Guid("{9F61814D-478A-4594-847B-791632769F9E}");
        internal string BatchIndexFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<BatchName><FileTypeExtension>";

        internal bool DocumentIndexCreate = false;
        internal Guid DocumentIndexFileType = new Guid("{755D19D0-6A10-4205-9EB8-87AB0006B0DB}");
        internal string DocumentIndexFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";

        internal bool FullTextCreate = false;
        internal FullTextLevel FullTextFileLevel = FullTextLevel.Document;
        internal Guid FullTextFileType = new Guid("{8910D305-8B5F-49b4-9817-B93A6F1305DE}");
        internal string FullTextFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";

        /// <summary>
        /// Opaque blobs keyed by Guid, handed to the setup dialog. They are serialized last and
        /// read last in every version.
        /// </summary>
        internal IDictionary<Guid, byte[]> ExporterSettings = new Dictionary<Guid, byte[]>();

        /// <summary>
        /// The stream stores these as an offset from Batch, so the declaration order fixes the
        /// on-disk values: Batch=0, Document=1, Page=2. Reordering the members would change how
        /// saved settings load.
        /// </summary>
        internal enum ImageLevel
        {
            Batch,
            Document,
            Page,
        }

        /// <summary>
        /// Stored as an offset from Document, giving Document=0 and Page=1. The same warning about
        /// declaration order applies.
        /// </summary>
        internal enum FullTextLevel
        {
            Document,
            Page,
        }

        public Guid TypeId
        {
            get { return new Guid("{7A27FBB3-174C-4228-9AD8-2DCA4791B5D6}"); }
        }

        public string Label
        {
            get { return "Folder"; }
        }

        public ISerializable Deserialize(Deserializer reader)
        {

            try
            {
                switch (reader.ReadInt32())
                {
                    
                    // Version 0 stores no image level and no full-text fields, so those are set to
                    // constants. Here the full-text level is set to Page, while the field
                    // initializer uses Document.
                    case 0:
                        ImageFileLevel = ImageLevel.Document;
                        ExportFolder = reader.ReadPath();

                        ImageFileCreate = true;
                        ImageFileType = reader.ReadGuid();
                        ImageFileName = reader.ReadString();

                        BackupFolder = String.Empty;

                        BatchTriggerCreate = reader.ReadBoolean();
                        BatchTriggerFileType = reader.ReadGuid();
                        BatchTriggerFileName = reader.ReadString();

                        BatchIndexCreate = reader.ReadBoolean();
                        BatchIndexFileType = reader.ReadGuid();
                        BatchIndexFileName = reader.ReadString();

                        DocumentIndexCreate = reader.ReadBoolean();
                        DocumentIndexFileType = reader.ReadGuid();
                        DocumentIndexFileName = reader.ReadString();

                        FullTextCreate = false;
                        FullTextFileLevel = FullTextLevel.Page;
                        FullTextFileType = new Guid("{8910D305-8B5F-49b4-9817-B93A6F1305DE}");
                        FullTextFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";
                        ExporterSettings = reader.ReadDicoGuidByteArray();
                        break;
                    case 1:
                        // The level integer is added to Batch. For example, a stored 2 gives Page.
                        // Any other integer becomes an enum value with no named member.
                        ImageFileLevel = ImageLevel.Batch+reader.ReadInt32();
                        ExportFolder = reader.ReadPath();

                        ImageFileCreate = true;
                        ImageFileType = reader.ReadGuid();
                        ImageFileName = reader.ReadString();

                        BackupFolder = String.Empty;

                        BatchTriggerCreate = reader.ReadBoolean();
                        BatchTriggerFileType = reader.ReadGuid();
                        BatchTriggerFileName = reader.ReadString();

                        BatchIndexCreate = reader.ReadBoolean();
                        BatchIndexFileType = reader.ReadGuid();
                        BatchIndexFileName = reader.ReadString();

                        DocumentIndexCreate = reader.ReadBoolean();
                        DocumentIndexFileType = reader.ReadGuid();
                        DocumentIndexFileName = reader.ReadString();

                        FullTextCreate = false;
                        FullTextFileLevel = FullTextLevel.Page;
                        FullTextFileType = new Guid("{8910D305-8B5F-49b4-9817-B93A6F1305DE}");
                        FullTextFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";
                        ExporterSettings = reader.ReadDicoGuidByteArray();
                        break;
                    // Version 2 adds the image create flag ahead of the level, and adds stored
                    // full-text create, type and name fields. The full-text level is still fixed
                    // to Page.
                    case 2:
                        ExportFolder = reader.ReadPath();

                        ImageFileCreate = reader.ReadBoolean();
                        ImageFileLevel = ImageLevel.Batch+reader.ReadInt32();
                        ImageFileType = reader.ReadGuid();
                        ImageFileName = reader.ReadString();

                        BackupFolder = String.Empty;

                        BatchTriggerCreate = reader.ReadBoolean();
                        BatchTriggerFileType = reader.ReadGuid();
                        BatchTriggerFileName = reader.ReadString();

                        BatchIndexCreate = reader.ReadBoolean();
                        BatchIndexFileType = reader.ReadGuid();
                        BatchIndexFileName = reader.ReadString();

                        DocumentIndexCreate = reader.ReadBoolean();
                        DocumentIndexFileType = reader.ReadGuid();
                        DocumentIndexFileName = reader.ReadString();

                        FullTextCreate = reader.ReadBoolean();
                        FullTextFileLevel = FullTextLevel.Page;
                        FullTextFileType = reader.ReadGuid();
                        FullTextFileName = reader.ReadString();
                        ExporterSettings = reader.ReadDicoGuidByteArray();
                        break;
                    // Version 3 inserts the backup folder path between the image name and the
                    // trigger fields.
                    case 3:
                        ExportFolder = reader.ReadPath();

                        ImageFileCreate = reader.ReadBoolean();
                        ImageFileLevel = ImageLevel.Batch+reader.ReadInt32();
                        ImageFileType = reader.ReadGuid();
                        ImageFileName = reader.ReadString();

                        BackupFolder = reader.ReadPath();

                        BatchTriggerCreate = reader.ReadBoolean();
                        BatchTriggerFileType = reader.ReadGuid();
                        BatchTriggerFileName = reader.ReadString();

                        BatchIndexCreate = reader.ReadBoolean();
                        BatchIndexFileType = reader.ReadGuid();
                        BatchIndexFileName = reader.ReadString();

                        DocumentIndexCreate = reader.ReadBoolean();
                        DocumentIndexFileType = reader.ReadGuid();
                        DocumentIndexFileName = reader.ReadString();

                        FullTextCreate = reader.ReadBoolean();
                        FullTextFileLevel = FullTextLevel.Page;
                        FullTextFileType = reader.ReadGuid();
                        FullTextFileName = reader.ReadString();
                        ExporterSettings = reader.ReadDicoGuidByteArray();
                        break;
                    // This is the current layout, and it must match Serialize field for field. It
                    // adds the full-text level as an offset from Document.
                    case 4:
                        ExportFolder = reader.ReadPath();
                        ImageFileCreate = reader.ReadBoolean();
                        ImageFileLevel = ImageLevel.Batch + reader.ReadInt32();
                        ImageFileType = reader.ReadGuid();
                        ImageFileName = reader.ReadString();
                        BackupFolder = reader.ReadPath();
                        BatchTriggerCreate = reader.ReadBoolean();
                        BatchTriggerFileType = reader.ReadGuid();
                        BatchTriggerFileName = reader.ReadString();
                        BatchIndexCreate = reader.ReadBoolean();
                        BatchIndexFileType = reader.ReadGuid();
                        BatchIndexFileName = reader.ReadString();
                        DocumentIndexCreate = reader.ReadBoolean();
                        DocumentIndexFileType = reader.ReadGuid();
                        DocumentIndexFileName = reader.ReadString();
                        FullTextCreate = reader.ReadBoolean();
                        FullTextFileLevel = FullTextLevel.Document + reader.ReadInt32();
                        FullTextFileType = reader.ReadGuid();
                        FullTextFileName = reader.ReadString();
                        ExporterSettings = reader.ReadDicoGuidByteArray();
                        break;
                    default:
                        throw new Exception("Deserialization: Unexpected version.");
                }
            }
            catch (Exception)
            {
                // Every field is reset to the same value as its initializer. This discards values
                // already read from a truncated or corrupt stream, so the object never mixes
                // stored and default settings.
                ExportFolder = Deserializer.ExpandPathTag(@"%DesktopDirectory%\CaptureBites after Export");

                ImageFileCreate = true;
                ImageFileLevel = ImageLevel.Document;
                ImageFileType = new Guid("{C54A0141-B5B4-4b8f-A31B-3885473ABD94}");
                ImageFileName = @"<BatchName>""\""<DocNumberWithZero[8]><SequenceCounter><FileTypeExtension>";

                BackupFolder = String.Empty;

                BatchTriggerCreate = false;
                BatchTriggerFileType = new Guid("{627137CD-E21B-497b-8A12-5A86FFC2AAAA}");
                BatchTriggerFileName = @"<ImageFileExportFolder>""\""<BatchName><FileTypeExtension>";

                BatchIndexCreate = false;
                BatchIndexFileType = new Guid("{9F61814D-478A-4594-847B-791632769F9E}");
                BatchIndexFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<BatchName><FileTypeExtension>";

                DocumentIndexCreate = false;
                DocumentIndexFileType = new Guid("{755D19D0-6A10-4205-9EB8-87AB0006B0DB}");
                DocumentIndexFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";

                FullTextCreate = false;
                FullTextFileLevel = FullTextLevel.Document;
                FullTextFileType = new Guid("{8910D305-8B5F-49b4-9817-B93A6F1305DE}");
                FullTextFileName = @"<ImageFileExportFolder>""\""<BatchName>""\""<DocNumberWithZero[8]><FileTypeExtension>";

                ExporterSettings = new Dictionary<Guid, byte[]>();
            }

            return this;
        }

        /// <summary>
        /// Wraps the stream in a new Serializer and writes the current layout.
        /// </summary>
        internal void Serialize(string stringId, Stream output)
        {
            Serialize(new Serializer(output));
        }

        public void Serialize(Serializer writer)
        {

            // Changing this number or the order of the writes below requires a matching case in
            // Deserialize. Otherwise saved settings fall into the catch and reset to defaults.
            writer.Write(4);

            writer.WritePath(ExportFolder);

            writer.Write(ImageFileCreate);
            // Writes the enum as its distance from Batch. For example, Page minus Batch writes 2,
            // and case 4 adds that back to Batch on read.
            writer.Write(ImageFileLevel-ImageLevel.Batch);
            writer.Write(ImageFileType);
            writer.Write(ImageFileName);

            writer.WritePath(BackupFolder);

            writer.Write(BatchTriggerCreate);
            writer.Write(BatchTriggerFileType);
            writer.Write(BatchTriggerFileName);

            writer.Write(BatchIndexCreate);
            writer.Write(BatchIndexFileType);
            writer.Write(BatchIndexFileName);

            writer.Write(DocumentIndexCreate);
            writer.Write(DocumentIndexFileType);
            writer.Write(DocumentIndexFileName);

            writer.Write(FullTextCreate);
            // Writes the enum as its distance from Document, so Page writes 1.
            writer.Write(FullTextFileLevel-FullTextLevel.Document);
            writer.Write(FullTextFileType);
            writer.Write(FullTextFileName);

            // The dictionary is written last, matching the final ReadDicoGuidByteArray call in
            // every version.
            writer.Write(ExporterSettings);
        }

        /// <summary>
        /// The connector settings instance is created from the license serial number and level and
        /// saved before the dialog opens. The dialog receives this object and its ExporterSettings
        /// map.
        /// </summary>
        internal void Setup(string stringId, IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData)
        {
            ExportConnectorSettings.CreateInstance(stringId, licenseData.SerialNumber, Utilities.LicenseLevel(licenseData));
            ExportConnectorSettings.Instance.Save();    
            // ShowDialog blocks until the dialog closes and its result is not checked. The using
            // block disposes the dialog afterwards.
            using (CB_Folder_3._3.Dialogs.SetupDialog dlg = new CB_Folder_3._3.Dialogs.SetupDialog(this, exporters, job, releaseData, licenseData, ExporterSettings))
            {
                dlg.ShowDialog();
            }
        }
    }
}
