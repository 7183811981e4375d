/*
 * Loads, stores and edits a reduced set of PDF export options holding only the flavour and the
 * compliance level. Deserialize accepts stream layouts 0 and 1, Serialize always writes layout 1,
 * and Setup edits both values through SetupStdDialog, keeping them only when the user confirms.
 */
#region Using Directives

using GALRANIA.Common;
using GALRANIA.Common.PdfLib;

using CB_Folder_3._3;

using Kofax.Eclipse.Base;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace CB_Folder.CB_Exporter.Image.PDF {
    /// <summary>
    /// A smaller counterpart to Settings that only touches Flavour and Compliance; every other
    /// PdfSettings property keeps the value given by its constructor.
    /// </summary>
    class SettingsStd {

        internal static PdfSettings Deserialize(System.IO.Stream input) {
            PdfSettings settings = new PdfSettings();
            using (Deserializer deserializer = new Deserializer(input)) {
                // Assigned before reading so that version 0 streams, which have no compliance
                // field, and failed reads end up with Pdf compliance.
                settings.Compliance = PdfWriter.Compliance.Pdf;
                try {
                    switch (deserializer.ReadInt32()) {
                        // Version 0 stored only the flavour.
                        case 0:
                            settings.Flavour = deserializer.ReadGuid();
                            break;
                        case 1:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Compliance = (PdfWriter.Compliance)deserializer.ReadInt32();
                            break;
                        // An unknown version is thrown and caught below, so the returned settings
                        // keep their initial values.
                        default:
                            throw new Exception("Deserialization: Unexpected version.");
                    }
                } catch (Exception) {
                    // Just ignore deserialization errors
                }
            }
            return settings;
        }

        internal static void Serialize(System.IO.Stream output, PdfSettings settings) {
            using (Serializer serializer = new Serializer(output)) {
                // Version 1 must match the reading order in case 1: flavour first, then compliance
                // as an Int32.
                serializer.Write(1);
                serializer.Write(settings.Flavour);
                serializer.Write((int)settings.Compliance);
            }
        }

        internal static void Setup(PdfSettings settings, IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, FolderSettings.ImageLevel imageLevel) {

            SetupStdDialog dialog = new SetupStdDialog(exporters, job, indexFieldNames, releaseData, imageLevel) {
                Flavour  =  settings.Flavour,
                Compliance = settings.Compliance
            };

            // Only an OK result copies the two edited values back; any other result leaves
            // settings unchanged.
            if (DialogResult.OK == dialog.ShowDialog()) {
                settings.Flavour = dialog.Flavour;
                settings.Compliance = dialog.Compliance;
            }
            dialog.Dispose();
        }
    }
}
