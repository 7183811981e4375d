/*
 * Holds the PDF export options as public fields with defaults, which PdfWriter.Write and
 * PdfWriter.Apply read: document info, custom info entries, splitting, passwords with permission
 * bits, viewer preferences, page mode, layout and the opening view. PdfWriter casts or indexes
 * several of these enums directly, so their member order and names carry meaning.
 */
using System;

namespace GALRANIA.Common.PdfLib
{
    /// <summary>
    /// Every PDF export option; defaults are never null.
    /// </summary>
    public class PdfSettings
    {
        /// <summary>
        /// Apply tests each bit separately to set one PdfSecuritySettings permission, so every
        /// value is a single bit and values combine with |.
        /// </summary>
        [Flags]
        public enum Permissions
        {
            None = 0,
            Print = 1,
            Modify = 2,
            Copy = 4,
            Annotate = 8,
            FillForms = 16,
            Extract = 32,
            Assemble = 64,
            PrintHighQuality = 128,
            /// <summary>
            /// 255 is the eight bits 1 through 128 together.
            /// </summary>
            All = 255
        }

        /// <summary>
        /// Apply casts this straight to PdfPageLayout, so the members must keep PDFsharp's order.
        /// </summary>
        public enum PageLayout
        {
            SinglePage,
            OneColumn,
            TwoColumnLeft,
            TwoColumnRight,
            TwoPageLeft,
            TwoPageRight
        }

        /// <summary>
        /// Open zoom; value 5 is the one versions 2 and 3 of the settings lacked.
        /// </summary>
        public enum Magnification
        {
            /// <summary>
            /// Values up to FitVisibleWidth (5) index the view tables in PdfWriter; later ones
            /// become /XYZ with the zoom read from the digits after "Zoom", e.g. Zoom125 gives
            /// 1.25, so renaming them breaks the parse.
            /// </summary>
            Default,
            FitPage,
            FitWidth,
            FitHeight,
            FitVisible,
            FitVisibleWidth,
            Zoom25,
            Zoom50,
            Zoom75,
            Zoom100,
            Zoom125,
            Zoom150,
            Zoom200,
            Zoom400
        }

        public enum Navigation
        {
            None,
            ShowBookmarks,
            ShowThumbnails
        }

        /// <summary>Id of the "PDF (Image Only)" flavour.</summary>
        public Guid Flavour = new Guid("{3E1B7C52-9A0D-4F6B-8C21-5D7A4E9B0C13}");
        /// <summary>
        /// Write drops PdfA when either password is set.
        /// </summary>
        public PdfWriter.Compliance Compliance = PdfWriter.Compliance.Pdf;

        public string Title = string.Empty;
        public string Author = string.Empty;
        public string Subject = string.Empty;
        public string Keywords = string.Empty;

        /// <summary>Name template of each document's bookmark title; empty for none.</summary>
        public string Bookmarks = string.Empty;

        public bool SplitFile = false;
        /// <summary>Template whose one tag &lt;PartNumber&gt; numbers the parts.</summary>
        public string PartName = @"""_""<PartNumber>";
        public bool ClearPartName = true;
        /// <summary>In kilobytes.</summary>
        public int MaximumFileSize = 1024;

        /// <summary>
        /// Apply splits each line at its first '=', trims only the name, and skips lines without
        /// '=' or with an empty name.
        /// </summary>
        public bool UseCustomProperties = false;
        /// <summary>Name=Value lines.</summary>
        public string[] CustomProperties = new string[0];

        public string UserPassword = string.Empty;
        public string OwnerPassword = string.Empty;
        public Permissions Allowed = Permissions.All;

        public bool FullScreen = false;
        public bool ResizeToPage = false;
        public bool Center = false;
        public bool ShowTitle = false;
        public bool ShowMenuBar = true;
        public bool ShowToolBars = true;
        public bool ShowWindowControls = true;
        public Navigation Navigate = Navigation.None;
        public PageLayout Layout = PageLayout.SinglePage;
        /// <summary>
        /// One-based; Apply caps it at the document's page count.
        /// </summary>
        public int StartPage = 1;
        public Magnification Magnify = Magnification.Default;
    }
}
