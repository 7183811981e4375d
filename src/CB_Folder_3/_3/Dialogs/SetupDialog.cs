using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3.Dialogs
{
    internal class SetupDialog : DevExpress.XtraEditors.XtraForm
    {
        internal SetupDialog(FolderSettings settings, IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData, IDictionary<Guid, byte[]> exporterSettings) { throw new NotImplementedException(); }
    }
}
