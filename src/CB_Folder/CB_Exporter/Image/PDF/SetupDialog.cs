using System;
using System.Collections;
using System.Collections.Generic;
using GALRANIA.Common.PdfLib;
using static CB_Folder_3._3.FolderSettings;
using Kofax.Eclipse.Base;

namespace CB_Folder.CB_Exporter.Image.PDF
{
    public class SetupDialog : DevExpress.XtraEditors.XtraForm
    {
        internal SetupDialog(IEnumerable<IExporter> exporters, IJob job, ICollection indexFieldNames, IDictionary<string, string> releaseData, ImageLevel imageLevel) { throw new NotImplementedException(); }
        internal Guid Flavour;
        internal string Title, Author, Subject, Keywords, Bookmarks, PartName, UserPassword, OwnerPassword;
        internal bool SplitFile, ClearPartName, UseCustomProperties, FullScreen, ResizeToPage, Center, ShowTitle, ShowMenuBar, ShowToolBars, ShowWindowControls;
        internal int MaximumFileSize, StartPage;
        internal string[] CustomProperties;
        internal PdfWriter.Compliance Compliance;
        internal PdfSettings.Permissions Allowed;
        internal PdfSettings.Navigation Navigate;
        internal PdfSettings.PageLayout Layout;
        internal PdfSettings.Magnification Magnify;
    }
}
