/*
 * Checks that settings survive saving, loading and format changes. Host-saved folder settings must
 * come back byte for byte through ExportConnector. Older FolderSettings layouts and older PDF
 * settings versions are written field by field with Serializer and must load into the right
 * fields. Damaged streams must fall back to defaults, and PDF passwords must round-trip without
 * appearing in the stream text. In the hand-written streams the write order is itself the format
 * under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder_3._3;
using GALRANIA.Common;
using GALRANIA.Common.PdfLib;
using Xunit;

namespace CB_Folder_Ext.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// A fresh id serves as both the image file type and the exporter settings key; the tests
        /// only check that it comes back.
        /// </summary>
        private static readonly Guid s_Type = Guid.NewGuid();

        [Fact]
        public void HostSavesAndLoadsTheSettingsUnchanged()
        {
            FolderSettings settings = TestHost.Settings(Deserializer.ExpandPathTag(@"%DesktopDirectory%\Out"));
            settings.ImageFileLevel = FolderSettings.ImageLevel.Page;
            settings.FullTextFileLevel = FolderSettings.FullTextLevel.Page;
            settings.BackupFolder = "/backup";
            settings.ExporterSettings[s_Type] = new byte[] { 1, 2, 3 };
            byte[] saved = File.ReadAllBytes(TestHost.SaveSettings(settings));

            ExportConnector connector = new ExportConnector();
            connector.DeserializeSettings(new MemoryStream(saved));
            MemoryStream output = new MemoryStream();
            connector.SerializeSettings(output);

            // Loading and saving again through the connector must reproduce exactly the saved
            // bytes.
            Assert.Equal(saved, output.ToArray());
            Assert.Contains(@"%DesktopDirectory%\Out", Encoding.UTF8.GetString(saved));
        }

        /// <summary>Writes a FolderSettings stream of an older layout.</summary>
        private static FolderSettings ReadFolderVersion(int version)
        {
            MemoryStream stream = new MemoryStream();
            Serializer writer = new Serializer(stream);
            // The version comes first. From version 2 the export path and an image-create flag
            // lead, versions 1 and up write the image level, and versions below 2 write the path
            // after that.
            writer.Write(version);
            if (2 <= version)
            {
                writer.WritePath("/export");
                writer.Write(false);
            }
            if (1 <= version)
            {
                // Version 0 writes no level, so that row expects level 1 and image create true,
                // both taken from the reader rather than the stream.
                writer.Write(2);
            }
            if (2 > version)
            {
                writer.WritePath("/export");
            }
            writer.Write(s_Type);
            writer.Write("<DocNumber>");
            if (3 <= version)
            {
                writer.WritePath("/backup");
            }
            // The three triples are create flag, type and file name; the test then reads
            // DocumentIndexCreate as true with "<BatchName>".
            for (int i = 0; i < 3; i++)
            {
                writer.Write(true);
                writer.Write(s_Type);
                writer.Write("<BatchName>");
            }
            // The full-text block exists only from version 2. Version 4 adds an int between flag
            // and type, which loads as FullTextFileLevel 0; the earlier versions expect 1.
            if (2 <= version)
            {
                writer.Write(true);
                if (4 == version)
                {
                    writer.Write(0);
                }
                writer.Write(s_Type);
                writer.Write("<PageNumber>");
            }
            writer.Write(new Dictionary<Guid, byte[]> { { s_Type, new byte[] { 7 } } });
            // The stream is rewound so the Deserializer reads from the version header.
            stream.Position = 0;
            return (FolderSettings)new FolderSettings().Deserialize(new Deserializer(stream));
        }

        [Theory]
        [InlineData(0, true, 1, "", false, 1)]
        [InlineData(1, true, 2, "", false, 1)]
        [InlineData(2, false, 2, "", true, 1)]
        [InlineData(3, false, 2, "/backup", true, 1)]
        [InlineData(4, false, 2, "/backup", true, 0)]
        public void OlderFolderSettingsLoad(int version, bool imageCreate, int level, string backup, bool fullText, int fullTextLevel)
        {
            FolderSettings settings = ReadFolderVersion(version);

            Assert.Equal(new object[] { "/export", imageCreate, (FolderSettings.ImageLevel)level, s_Type, "<DocNumber>", backup, true, "<BatchName>", fullText, (FolderSettings.FullTextLevel)fullTextLevel, new byte[] { 7 } },
                new object[] { settings.ExportFolder, settings.ImageFileCreate, settings.ImageFileLevel, settings.ImageFileType, settings.ImageFileName, settings.BackupFolder,
                    settings.DocumentIndexCreate, settings.DocumentIndexFileName, settings.FullTextCreate, settings.FullTextFileLevel, settings.ExporterSettings[s_Type] });
        }

        /// <summary>
        /// An empty stream and two short byte sequences; each of the three readers must return its
        /// defaults for them.
        /// </summary>
        [Theory]
        [InlineData(new byte[0])]
        [InlineData(new byte[] { 5, 0, 0, 0, 1 })]
        [InlineData(new byte[] { 4, 0, 0, 0, 200, 1 })]
        public void DamagedStreamGivesTheDefaults(byte[] data)
        {
            FolderSettings settings = (FolderSettings)new FolderSettings().Deserialize(new Deserializer(new MemoryStream(data)));
            PdfSettings pdf = Settings.Deserialize(new MemoryStream(data));
            PdfSettings std = SettingsStd.Deserialize(new MemoryStream(data));

            // The defaults are the expanded desktop path, the Document level and no exporter
            // settings.
            Assert.Equal(new object[] { Deserializer.ExpandPathTag(@"%DesktopDirectory%\CaptureBites after Export"), FolderSettings.ImageLevel.Document, 0 },
                new object[] { settings.ExportFolder, settings.ImageFileLevel, settings.ExporterSettings.Count });
            Assert.Equal(new PdfSettings().Flavour, pdf.Flavour);
            Assert.Equal(new PdfSettings().Flavour, std.Flavour);
        }

        [Fact]
        public void PdfSettingsLoadBackWithPasswordsHidden()
        {
            PdfSettings settings = new PdfSettings { Title = "T", Author = "A", UserPassword = "secret-user", OwnerPassword = "secret-owner",
                CustomProperties = new[] { "Dept=Sales" }, Compliance = PdfWriter.Compliance.PdfA, Magnify = PdfSettings.Magnification.FitVisibleWidth };
            MemoryStream stream = new MemoryStream();
            Settings.Serialize(stream, settings);
            string text = Encoding.UTF8.GetString(stream.ToArray());

            PdfSettings read = Settings.Deserialize(new MemoryStream(stream.ToArray()));

            // The passwords load back intact, yet the stream viewed as UTF-8 text must not contain
            // them.
            Assert.DoesNotContain("secret", text);
            Assert.Equal(new object[] { "T", "A", "secret-user", "secret-owner", "Dept=Sales", PdfWriter.Compliance.PdfA, PdfSettings.Magnification.FitVisibleWidth },
                new object[] { read.Title, read.Author, read.UserPassword, read.OwnerPassword, read.CustomProperties.Single(), read.Compliance, read.Magnify });
        }

        /// <summary>
        /// A hand-written version 2 stream: a stored 4 loads unchanged as FitVisible, while a
        /// stored 5 loads as Zoom25.
        /// </summary>
        [Theory]
        [InlineData(5, PdfSettings.Magnification.Zoom25)]
        [InlineData(4, PdfSettings.Magnification.FitVisible)]
        public void PdfSettingsVersion2SkipsMagnificationFive(int stored, PdfSettings.Magnification expected)
        {
            MemoryStream stream = new MemoryStream();
            using (Serializer writer = new Serializer(stream))
            {
                writer.Write(2);
                writer.WritePassword("u");
                writer.WritePassword("o");
                writer.Write((int)PdfSettings.Permissions.Print);
                writer.Write(true);
                writer.Write(false);
                writer.Write(false);
                writer.Write((int)PdfSettings.PageLayout.OneColumn);
                writer.Write(3);
                writer.Write(stored);
                writer.Write("Title");
                writer.Write(true);
                writer.Write(true);
                writer.Write(true);
                writer.Write(true);
                writer.Write(true);
            }

            PdfSettings read = Settings.Deserialize(new MemoryStream(stream.ToArray()));

            // Navigate and Compliance are not in this stream and are expected to load as
            // ShowThumbnails and Pdf.
            Assert.Equal(new object[] { "u", PdfSettings.Permissions.Print, true, PdfSettings.PageLayout.OneColumn, 3, expected, "Title", PdfSettings.Navigation.ShowThumbnails, PdfWriter.Compliance.Pdf },
                new object[] { read.UserPassword, read.Allowed, read.FullScreen, read.Layout, read.StartPage, read.Magnify, read.Title, read.Navigate, read.Compliance });
        }

        /// <summary>
        /// Both versions store PdfA, but version 0 must load Pdf while version 1 reads the stored
        /// value.
        /// </summary>
        [Theory]
        [InlineData(0, PdfWriter.Compliance.Pdf)]
        [InlineData(1, PdfWriter.Compliance.PdfA)]
        public void StandardPdfSettingsOfBothVersionsLoad(int version, PdfWriter.Compliance expected)
        {
            MemoryStream stream = new MemoryStream();
            using (Serializer writer = new Serializer(stream))
            {
                writer.Write(version);
                writer.Write(s_Type);
                writer.Write((int)PdfWriter.Compliance.PdfA);
            }

            PdfSettings read = SettingsStd.Deserialize(new MemoryStream(stream.ToArray()));

            Assert.Equal(new object[] { s_Type, expected }, new object[] { read.Flavour, read.Compliance });
        }

        [Fact]
        public void ProductInfosNameTheConnector()
        {
            ExportConnector connector = new ExportConnector();

            string[] id = connector.ProductInfos(new Dictionary<string, string[]>())["CB.Id"];

            Assert.Equal(new[] { connector.Id.ToString(), "Folder", "3.3.0.0" }, new[] { id[1], id[2], id[4] });
        }
    }
}
