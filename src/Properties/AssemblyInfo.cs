using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("CB_Folder_Ext_3.3")]
[assembly: AssemblyDescription("Multipage Folder Export Connector")]
[assembly: AssemblyVersion("3.3.0.0")]
[assembly: AssemblyFileVersion("3.3.0.0")]
[assembly: ComVisible(false)]
[assembly: Guid("5d0e6a53-2f1c-4c8e-9a47-3b6f0c2d8e14")]
[assembly: InternalsVisibleTo("CB_Folder_Ext.Tests")]
