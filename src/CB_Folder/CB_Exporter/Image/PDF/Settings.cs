/*
 * Loads, stores and edits the full set of PDF export options held in a PdfSettings object.
 * Deserialize reads a leading version number and then exactly the fields that version wrote, in
 * that version's order, so streams written with any of the layouts 0 to 9 can still be loaded.
 * Serialize always writes layout 9, which is the only layout whose field order must match what
 * Serialize produces. Setup copies every option into a modal SetupDialog and copies the edited
 * values back into the same PdfSettings only when the user confirms, so callers see changes by
 * reusing the object they passed in.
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
    /// Holds only static helpers and keeps no state, so calls can come in any order; the stream
    /// format is shared between Serialize and the version 9 branch of Deserialize.
    /// </summary>
    class Settings {

        /// <summary>
        /// Always returns a PdfSettings object: the version number picks a branch that reads fields
        /// one after another, and any failure stops reading but keeps what was already assigned,
        /// leaving every later field at its initial value.
        /// </summary>
        internal static PdfSettings Deserialize(System.IO.Stream input) {
            PdfSettings settings = new PdfSettings();
            using (Deserializer deserializer = new Deserializer(input)) {
                // Assigned before the try so they hold even when reading fails, and so layouts
                // that never stored these values get a defined result: compliance before version
                // 9, and author, subject and keywords before version 8.
                settings.Compliance = PdfWriter.Compliance.Pdf;
                settings.Author = string.Empty;
                settings.Subject = string.Empty;
                settings.Keywords = string.Empty;
                // Every exception from the reads, including the unexpected-version one thrown
                // below, is caught here, so a truncated or foreign stream gives partly or wholly
                // default settings instead of an error.
                try {
                    // The first Int32 in the stream is the layout version; each case must consume
                    // fields in exactly the order that layout wrote them, because values carry no
                    // names and one skipped read shifts every later field.
                    switch (deserializer.ReadInt32()) {
                        // Oldest layout: only passwords and permissions, with both passwords read
                        // as plain strings rather than through ReadPassword.
                        case 0:   // alpha and beta test
                            settings.UserPassword = deserializer.ReadString();
                            settings.OwnerPassword = deserializer.ReadString();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            break;
                        // Same three fields as version 0, but both passwords go through
                        // ReadPassword, so the two layouts cannot be read with each other's
                        // branch.
                        case 1:
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            break;
                        // Adds the viewer options, but in an order unlike versions 3 and later:
                        // layout, start page and magnification come before the title, and
                        // navigation is stored as a single boolean.
                        case 2:
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            // The stored number is remapped before the cast: values up to 4 are
                            // kept as they are and anything larger moves up by one, so a stored 4
                            // becomes 4 and a stored 5 becomes 6.
                            int magnify = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)(magnify <= 4 ? magnify : magnify + 1);	// 5 was removed
                            settings.Title = deserializer.ReadString();
                            settings.ShowTitle = deserializer.ReadBoolean();
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            // A true value selects ShowThumbnails and a false value selects
                            // ShowBookmarks; no other Navigation value can come from this layout.
                            settings.Navigate = deserializer.ReadBoolean() ? PdfSettings.Navigation.ShowThumbnails : PdfSettings.Navigation.ShowBookmarks;
                            settings.ShowWindowControls = deserializer.ReadBoolean();
                            break;
                        // From this layout on, flavour, title and bookmarks come first, the window
                        // flags follow the permissions, and navigation is stored as an Int32 cast
                        // straight to the enum.
                        case 3:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            // Same remapping as in version 2: a stored 3 stays 3, while a stored 6
                            // becomes 7.
                            int magnify3 = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)(magnify3 <= 4 ? magnify3 : magnify3 + 1);	// begins with 0, 5 was removed
                            break;
                        // Same field order as version 3, except that magnification is cast
                        // directly with no remapping, so stored numbers already match the enum.
                        case 4:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // Adds SplitFile and MaximumFileSize between bookmarks and passwords;
                        // everything after them keeps the version 4 order.
                        case 5:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.SplitFile = deserializer.ReadBoolean();
                            settings.MaximumFileSize = deserializer.ReadInt32();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // Adds PartName and ClearPartName between SplitFile and MaximumFileSize.
                        case 6:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.SplitFile = deserializer.ReadBoolean();
                            settings.PartName = deserializer.ReadString();
                            settings.ClearPartName = deserializer.ReadBoolean();
                            settings.MaximumFileSize = deserializer.ReadInt32();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // Adds UseCustomProperties and the custom property string array after
                        // MaximumFileSize.
                        case 7:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.SplitFile = deserializer.ReadBoolean();
                            settings.PartName = deserializer.ReadString();
                            settings.ClearPartName = deserializer.ReadBoolean();
                            settings.MaximumFileSize = deserializer.ReadInt32();
                            settings.UseCustomProperties = deserializer.ReadBoolean();
                            settings.CustomProperties = deserializer.ReadArrayString();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // Adds author, subject and keywords right after the title, so earlier
                        // layouts keep the empty strings set above.
                        case 8:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Author = deserializer.ReadString();
                            settings.Subject = deserializer.ReadString();
                            settings.Keywords = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.SplitFile = deserializer.ReadBoolean();
                            settings.PartName = deserializer.ReadString();
                            settings.ClearPartName = deserializer.ReadBoolean();
                            settings.MaximumFileSize = deserializer.ReadInt32();
                            settings.UseCustomProperties = deserializer.ReadBoolean();
                            settings.CustomProperties = deserializer.ReadArrayString();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();		// Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();		// Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();		// Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();	// Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // Current layout, the one Serialize writes: it adds Compliance between the
                        // owner password and the permissions, and is otherwise the same as version
                        // 8.
                        case 9:
                            settings.Flavour = deserializer.ReadGuid();
                            settings.Title = deserializer.ReadString();
                            settings.Author = deserializer.ReadString();
                            settings.Subject = deserializer.ReadString();
                            settings.Keywords = deserializer.ReadString();
                            settings.Bookmarks = deserializer.ReadString();
                            settings.SplitFile = deserializer.ReadBoolean();
                            settings.PartName = deserializer.ReadString();
                            settings.ClearPartName = deserializer.ReadBoolean();
                            settings.MaximumFileSize = deserializer.ReadInt32();
                            settings.UseCustomProperties = deserializer.ReadBoolean();
                            settings.CustomProperties = deserializer.ReadArrayString();
                            settings.UserPassword = deserializer.ReadPassword();
                            settings.OwnerPassword = deserializer.ReadPassword();
                            settings.Compliance = (PdfWriter.Compliance)deserializer.ReadInt32();
                            settings.Allowed = (PdfSettings.Permissions)deserializer.ReadInt32();
                            settings.FullScreen = deserializer.ReadBoolean();       // Renamed FullScreenMode
                            settings.ResizeToPage = deserializer.ReadBoolean();
                            settings.Center = deserializer.ReadBoolean();
                            settings.ShowTitle = deserializer.ReadBoolean();        // Renamed ShowTitleBar
                            settings.ShowMenuBar = deserializer.ReadBoolean();
                            settings.ShowToolBars = deserializer.ReadBoolean();
                            settings.ShowWindowControls = deserializer.ReadBoolean();       // Renamed ShowWindowUI
                            settings.Navigate = (PdfSettings.Navigation)deserializer.ReadInt32();   // Renamed DisplayTab
                            settings.Layout = (PdfSettings.PageLayout)deserializer.ReadInt32();
                            settings.StartPage = deserializer.ReadInt32();
                            settings.Magnify = (PdfSettings.Magnification)deserializer.ReadInt32();
                            break;
                        // An unknown version number is thrown and then caught by the handler
                        // below, so such a stream yields settings with only the initial values.
                        default:
                            throw new Exception("Deserialization: Unexpected version.");
                    }
                } catch (Exception) {
                    // Just ignore deserialization errors
                }
            }
            // Reached both after a complete read and after a failed one; callers cannot tell these
            // cases apart from the result.
            return settings;
        }

        /// <summary>
        /// Writes layout 9 in the exact order that the version 9 branch of Deserialize reads it, so
        /// any field added here needs a new version number and a matching new case there.
        /// </summary>
        internal static void Serialize(System.IO.Stream output, PdfSettings settings) {
            using (Serializer serializer = new Serializer(output)) {
                // The version number is written first because Deserialize picks its branch from
                // the first Int32 in the stream.
                serializer.Write(9);
                serializer.Write(settings.Flavour);
                serializer.Write(settings.Title);
                serializer.Write(settings.Author);
                serializer.Write(settings.Subject);
                serializer.Write(settings.Keywords);
                serializer.Write(settings.Bookmarks);
                serializer.Write(settings.SplitFile);
                serializer.Write(settings.PartName);
                serializer.Write(settings.ClearPartName);
                serializer.Write(settings.MaximumFileSize);
                serializer.Write(settings.UseCustomProperties);
                // Written as a string array so that ReadArrayString in the version 7 to 9 branches
                // can read it back.
                serializer.Write(settings.CustomProperties);
                // Passwords use WritePassword so that ReadPassword, used by every layout from 1
                // on, can read them back.
                serializer.WritePassword(settings.UserPassword);
                serializer.WritePassword(settings.OwnerPassword);
                // Enums are written as their Int32 values and cast back on reading, so renumbering
                // any of these enums changes how stored settings load.
                serializer.Write((int)settings.Compliance);
                serializer.Write((int)settings.Allowed);
                serializer.Write(settings.FullScreen);				// Renamed FullScreenMode
                serializer.Write(settings.ResizeToPage);
                serializer.Write(settings.Center);
                serializer.Write(settings.ShowTitle);				// Renamed ShowTitleBar
                serializer.Write(settings.ShowMenuBar);
                serializer.Write(settings.ShowToolBars);
                serializer.Write(settings.ShowWindowControls);		// Renamed ShowWindowUI
                // Navigation goes out as an Int32, the form versions 3 and later read, not the
                // single boolean of version 2.
                serializer.Write((int)settings.Navigate);			// Renamed DisplayTab
                serializer.Write((int)settings.Layout);
                serializer.Write(settings.StartPage);
                serializer.Write((int)settings.Magnify);
            }
        }

        /// <summary>
        /// Lets the user edit settings in place: exporters, job, index field names, release data
        /// and image level are passed only to the dialog, while the current options preload its
        /// properties.
        /// </summary>
        internal static void Setup(PdfSettings settings, IList<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData,FolderSettings.ImageLevel imageLevel) {

            // The object initializer fills the dialog after construction, so the dialog opens
            // showing the values currently stored in settings.
            SetupDialog dialog = new SetupDialog(exporters, job, indexFieldNames, releaseData,imageLevel) {
                Flavour = settings.Flavour,
                Title = settings.Title,
                Author = settings.Author,
                Subject = settings.Subject,
                Keywords = settings.Keywords,
                Bookmarks = settings.Bookmarks,
                SplitFile = settings.SplitFile,
                PartName = settings.PartName,
                ClearPartName = settings.ClearPartName,
                MaximumFileSize = settings.MaximumFileSize,
                UseCustomProperties = settings.UseCustomProperties,
                CustomProperties = settings.CustomProperties,
                UserPassword = settings.UserPassword,
                OwnerPassword = settings.OwnerPassword,
                Compliance = settings.Compliance,
                Allowed = settings.Allowed,
                FullScreen = settings.FullScreen,
                ResizeToPage = settings.ResizeToPage,
                Center = settings.Center,
                ShowTitle = settings.ShowTitle,
                ShowMenuBar = settings.ShowMenuBar,
                ShowToolBars = settings.ShowToolBars,
                ShowWindowControls = settings.ShowWindowControls,
                Navigate = settings.Navigate,
                Layout = settings.Layout,
                StartPage = settings.StartPage,
                Magnify = settings.Magnify
            };

            // Values are copied back only on OK; any other result, such as Cancel, leaves the
            // caller's settings exactly as they were.
            if (DialogResult.OK == dialog.ShowDialog()) {
                settings.Flavour = dialog.Flavour;
                settings.Title = dialog.Title;
                settings.Author = dialog.Author;
                settings.Subject = dialog.Subject;
                settings.Keywords = dialog.Keywords;
                settings.Bookmarks = dialog.Bookmarks;
                settings.SplitFile = dialog.SplitFile;
                settings.PartName = dialog.PartName;
                settings.ClearPartName = dialog.ClearPartName;
                settings.MaximumFileSize = dialog.MaximumFileSize;
                settings.UseCustomProperties = dialog.UseCustomProperties;
                settings.CustomProperties = dialog.CustomProperties;
                settings.UserPassword = dialog.UserPassword;
                settings.OwnerPassword = dialog.OwnerPassword;
                settings.Compliance = dialog.Compliance;
                settings.Allowed = dialog.Allowed;
                settings.FullScreen = dialog.FullScreen;
                settings.ResizeToPage = dialog.ResizeToPage;
                settings.Center = dialog.Center;
                settings.ShowTitle = dialog.ShowTitle;
                settings.ShowMenuBar = dialog.ShowMenuBar;
                settings.ShowToolBars = dialog.ShowToolBars;
                settings.ShowWindowControls = dialog.ShowWindowControls;
                settings.Navigate = dialog.Navigate;
                settings.Layout = dialog.Layout;
                settings.StartPage = dialog.StartPage;
                settings.Magnify = dialog.Magnify;
            }
            // Called once the values have been copied back, because the dialog's properties are no
            // longer read after this point.
            dialog.Dispose();
        }
    }
}
