using System;
using System.Collections.Generic;
using Kofax.Eclipse.Base;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using GALRANIA.Common;
using CB_Folder.CB_Exporter;
using CB_Folder.CB_Exporter.Image;
using CB_Folder.CB_Exporter.Image.PDF;
using CB_Folder.CB_Exporter.Image.TIF;
using CB_Folder.CB_Exporter.Image.JPG;
using CB_Folder.CB_Exporter.Index.BatchTrigger;
using CB_Folder.CB_Exporter.Index.BatchTrigger.XML;
using CB_Folder.CB_Exporter.Index.Batch;
using CB_Folder.CB_Exporter.Index.Batch.TXT;
using CB_Folder.CB_Exporter.Index.Batch.XML;
using CB_Folder.CB_Exporter.Index.Batch.Custom;
using CB_Folder.CB_Exporter.Index.Document;
using CB_Folder.CB_Exporter.Index.Document.XML;
using CB_Folder.CB_Exporter.Index.Document.TXT;
using CB_Folder.CB_Exporter.Index.Document.Custom;
using CB_Folder.CB_Exporter.Index.Text;
using CB_Folder.CB_Exporter.Index.Text.TXT;

namespace CB_Folder_3._3
{
    /// <summary>
    /// Multipage Folder Export Connector.
    /// </summary>
    public class ExportConnector : IReleaseScript2, IReleaseScript, CB_ProductInfo.ICbProductInfo
    {
        #region Const

        /// <summary>
        /// Maximal document count in demo mode
        /// </summary>
        private const int MaxiDocuments = 10;

        /// <summary>
        /// Maximal page count in demo mode
        /// </summary>
        private const int MaxiPages = 100;

        #endregion

        #region Data

        private bool m_Activated;

        /// <summary>
        /// Delay in seconds before trying an export again
        /// </summary>
        private const int RetryDelay = 6;

        /// <summary>
        /// Maximal export retry count
        /// </summary>
        private const int MaxiExportRetries = 100;

        /// <summary>
        /// Export retry count during this session
        /// </summary>
        private int m_ExportRetryCount;

        /// <summary>
        /// Export settings
        /// </summary>
        private FolderSettings m_Settings;

        /// <summary>
        /// Export folder
        /// </summary>
        private string m_ExportFolder;

        /// <summary>
        /// Backup folder
        /// </summary>
        private string m_BackupFolder;

        /// <summary>
        /// Converter to prescribed file type
        /// </summary>
        private IPageOutputConverter m_FileTypeConverter;

        /// <summary>
        /// Batch multipage file default name and path
        /// </summary>
        private string m_BatchImageFileName;

        private IBatch m_Batch;

        private IList<IExporter> m_Exporters;

        private IDictionary<string, string> m_ReleaseData;

        private IApplication m_LicenseData;

        private int m_BatchPageNumber;

        /// <summary>
        /// Batch export time
        /// </summary>
        private DateTime m_ExportStart;

        /// <summary>
        /// All directories created during release
        /// </summary>
        private List<string> m_TrackDirectories;

        /// <summary>
        /// All files created during release
        /// </summary>
        private List<string> m_TrackFiles;

        /// <summary>
        /// Batch trigger file content type
        /// </summary>
        private ICBExporterIndexBatchTrigger m_IndexBatchTrigger;

        /// <summary>
        /// Batch index file content type
        /// </summary>
        private ICBExporterIndexBatch m_IndexBatch;

        /// <summary>
        /// Document index file content type
        /// </summary>
        private ICBExporterIndexDocument m_IndexDocument;

        /// <summary>
        /// Full text file content type
        /// </summary>
        private ICBExporterText m_Text;

        /// <summary>
        /// Image file type
        /// </summary>
        private ICBExporterImage m_ImageConverter;

        /// <summary>
        /// Common part of StartBatch
        /// </summary>
        private bool m_StartBatchDone;

        /// <summary>
        /// Batch trigger file StartBatch done
        /// </summary>
        private bool m_IndexBatchTriggerDone;

        /// <summary>
        /// Batch index file StartBatch done
        /// </summary>
        private bool m_IndexBatchDone;

        /// <summary>
        /// Document index file StartBatch done
        /// </summary>
        private bool m_IndexDocumentDone;

        /// <summary>
        /// Full text file StartBatch done
        /// </summary>
        private bool m_TextDone;

        /// <summary>
        /// Image StartBatch done
        /// </summary>
        private bool m_ImageConverterDone;

        /// <summary>
        /// Image file type extension
        /// </summary>
        private string m_ImageFileTypeExtension;

        #endregion

        #region Singleton

        internal static string StringId
        {
            get
            {
                return "Folder";
            }
        }

        #endregion

        #region Standard stuff

        /// <summary>
        /// GUID of this connector
        /// </summary>
        public Guid Id
        {
            get
            {
                return new Guid(((GuidAttribute)Attribute.GetCustomAttribute(Assembly.GetAssembly(GetType()), typeof(GuidAttribute), false)).Value);
            }
        }

        /// <summary>
        /// Name of this connector
        /// </summary>
        public String Name
        {
            get
            {
                return StringId;
            }
        }

        /// <summary>
        /// Overview lines about this connector
        /// </summary>
        public string Description
        {
            get
            {
                return "Export multipage files to a folder.";
            }
        }

        /// <summary>
        /// Available release modes
        /// </summary>
        public ReleaseMode WorkingMode
        {
            get
            {
                return ReleaseMode.MULTI_PAGE;
            }
        }

        /// <summary>
        /// Tells whether or not the release script supports the specified release mode.
        /// </summary>
        /// <param name="mode">The release mode to test the script for.</param>
        /// <returns>true if the mode is supported, otherwise false.</returns>
        public bool IsSupported(ReleaseMode mode)
        {
            return (mode == WorkingMode);
        }

        /// <summary>
        /// Reads the settings from the specified stream.
        /// </summary>
        /// <param name="input">The source where the properties are read from.</param>
        public void DeserializeSettings(Stream input)
        {
            m_Settings = (FolderSettings)new FolderSettings().Deserialize(new Deserializer(input));
        }

        /// <summary>
        /// Writes the settings to the specified stream.
        /// </summary>
        /// <param name="output">The destination to write the properties to.</param>
        public void SerializeSettings(Stream output)
        {
            m_Settings.Serialize(StringId, output);
        }

        #endregion

        #region Batch

        /// <summary>
        /// Start export batch
        /// </summary>
        /// <param name="batch">A reference to the batch object that is currently being released.</param>
        /// <returns>A context object that has the current connector job as its scope.</returns>
        public object StartBatch(IBatch batch)
        {
            m_Batch = batch;
            m_BatchPageNumber = 1;

            // Demo limits: a batch over 10 documents or over 100 pages is rejected outright;
            // within limits the user may still be asked to confirm, and every page is stamped
            // later in Export.
            if (!m_Activated)
            {
                string expired = ExportConnectorSettings.Instance.IsExpired ? "Your Activation Code has expired. " : "";

                // Either limit alone rejects the batch, e.g. 5 documents with 120 pages fails on
                // the page count.
                if (MaxiDocuments < batch.DocumentCount || MaxiPages < GALRANIA.Common.Utilities.BatchPageCount(batch))
                {
                    string limitsMessage = string.Format("You are currently running in demonstration mode, only batches " +
                        "containing up to {0} documents or a total of {1} images can be exported.\r\n" +
                        "Please delete some documents or images and try again.", MaxiDocuments, MaxiPages);
                    // The activation hint is added only when an Express id is known.
                    string activationInfo = string.IsNullOrEmpty(ExportConnectorSettings.Instance.ExpressId) ? "" : "\r\n" + 
                        "To switch the selected export connector to production mode, click 'Activate...' in the export setup dialog.";
                    throw new Exception(expired + limitsMessage + activationInfo);
                }

                string batchQuestion = string.Format("Do you want to export batch {0}?", batch.Name);

                // The confirmation prompt appears only when an activation code is set; without one
                // a demo batch within limits exports silently.
                if (!string.IsNullOrEmpty(ExportConnectorSettings.Instance.ActivationCode))
                {
                    string message = expired +
                        "You are currently running in demonstration mode, a stamp may be applied to some or all images.\r\n\r\n" +
                        batchQuestion;
                    // Returns only on Yes, so any other answer aborts the batch before any file is
                    // named or written.
                    if (DialogResult.Yes != SupraMessageBox.Show(DevExpress.LookAndFeel.UserLookAndFeel.Default, message, Name))
                    {
                        throw new Exception("Export cancelled by user.");
                    }
                }
            }

            // Cleared here so the first Export call of this batch runs the private StartBatch,
            // which needs the first document's index values to resolve names and folders.
            m_StartBatchDone = false;

            return null;
        }

        /// <summary>
        /// StartBatch task
        /// - executed once per batch
        /// - either from StartDocument (in case of multipage connector)
        /// - or from Document (in case of page-scope connector)
        /// </summary>
        /// <param name="indexFields">Index fields of current document</param>
        /// <param name="indexFieldValues">Ordered current document index values: safer search when field is missing for a document</param>
        private void StartBatch(Dictionary<string, string> indexFields, List<string> indexFieldValues)
        {
            // Folder placeholders are filled from the first document's index fields only, so every
            // later document of the batch lands in the same folder.
            m_ExportFolder = Folder(indexFields, m_Settings.ExportFolder);
            if (string.IsNullOrEmpty(m_ExportFolder))
            {
                throw new Exception("Missing export folder.");
            }

            m_BackupFolder = Folder(indexFields, m_Settings.BackupFolder);

            string batchTriggerFileName = string.Empty;
            if (null != m_IndexBatchTrigger)
            {
                // Tries counter values 1, 2, 3... until a name does not exist; if the evaluated
                // name stops changing with the counter, the loop would repeat forever, so an
                // unchanged name raises "already exists" instead.
                for (int batchTriggerFileCount = 1; ; batchTriggerFileCount++)
                {
                    string name;
                    try
                    {
                        name = EvaluateBatchIndexName.Instance.Evaluate(m_Settings.BatchTriggerFileName, m_ExportFolder, m_Batch.Name, m_ExportStart, indexFieldValues, batchTriggerFileCount, m_IndexBatchTrigger.DefaultExtension);
                        if (0 == name.Length)
                        {
                            // An empty name is turned into the same "invalid name" error as an
                            // evaluation failure.
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception("Invalid batch trigger file name.");
                    }

                    // The rooted-path check is applied only to a free name, so an existing
                    // relative name still advances the counter first.
                    if (!File.Exists(name))
                    {
                        if (!Path.IsPathRooted(name))
                        {
                            throw new Exception("The Batch trigger index file name definition must start with a folder.");
                        }

                        batchTriggerFileName = name;
                        break;
                    }

                    if (batchTriggerFileName == name)
                    {
                        throw new Exception(
                            string.Format("Batch trigger index file already exists: {0}", batchTriggerFileName));
                    }
                    batchTriggerFileName = name;
                }
            }

            string batchFileName = string.Empty;
            if (null != m_IndexBatch)
            {
                for (int batchFileCount = 1; ; batchFileCount++)
                {
                    string name;
                    try
                    {
                        name = EvaluateBatchIndexName.Instance.Evaluate(m_Settings.BatchIndexFileName, m_ExportFolder, m_Batch.Name, m_ExportStart, indexFieldValues, batchFileCount, m_IndexBatch.DefaultExtension);
                        if (0 == name.Length)
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception("Invalid batch index file name.");
                    }

                    // Trigger and batch index would otherwise write to the same file.
                    if (name == batchTriggerFileName)
                    {
                        throw new Exception("The batch trigger file and batch index file must have different names.");
                    }

                    if (!File.Exists(name))
                    {
                        if (!Path.IsPathRooted(name))
                        {
                            throw new Exception("The Batch index file name definition must start with a folder.");
                        }

                        batchFileName = name;
                        break;
                    }

                    if (batchFileName == name)
                    {
                        throw new Exception(
                            string.Format("Batch index file already exists: {0}", batchFileName));
                    }
                    batchFileName = name;
                }
            }

            /* Batch image file is created at the end of processing, because it is the result of Batch image 
             * StartBatch/Document.../EndBatch.
             * However, we need to find out its name before the first Document method call.
             */
            m_BatchImageFileName = string.Empty;
            // Only a batch-level image needs a name now; its file is produced by the converter's
            // EndBatch, but the name must be known before the first document is indexed.
            if (m_Settings.ImageFileLevel == FolderSettings.ImageLevel.Batch && null != m_ImageConverter)
            {
                for (int count = 1; ; count++)
                {
                    string name;
                    try
                    {
                        // Unlike the index names, the batch image name is evaluated relative to
                        // the export folder and combined with it, so no rooted-path check is
                        // needed.
                        name = Path.Combine(m_ExportFolder, EvaluateBatchImageName.Instance.Evaluate(m_Settings.ImageFileName, m_Batch.Name, m_ExportStart, indexFieldValues, count, m_ImageConverter.DefaultExtension));
                        if (0 == name.Length)
                        {
                            throw new Exception();
                        }
                    }
                    catch (Exception)
                    {
                        throw new Exception("Invalid image file name.");
                    }

                    if (!File.Exists(name))
                    {
                        m_BatchImageFileName = name;
                        break;
                    }

                    if (m_BatchImageFileName == name)
                    {
                        throw new Exception(
                            string.Format("Image file already exists: {0}", m_BatchImageFileName));
                    }
                    m_BatchImageFileName = name;
                }
            }

            // Track batch files for potential deletion (potential: file status may change before delete is called)
            RetryTrack(batchTriggerFileName);
            // Empty names are ignored by TrackFile, so disabled outputs cost nothing here.
            RetryTrack(batchFileName);
            RetryTrack(m_BatchImageFileName);

            // Each Done flag is set only after its StartBatch returns, so EndBatch later closes
            // only the writers that actually started.
            if (null != m_ImageConverter)
            {
                m_ImageConverter.StartBatch(m_Batch, m_Exporters, m_ReleaseData, m_LicenseData, m_ExportStart, (int)m_Settings.ImageFileLevel);
                m_ImageConverterDone = true;
            }

            if (null != m_IndexBatchTrigger)
            {
                m_IndexBatchTrigger.StartBatch(m_Batch, m_ReleaseData, m_LicenseData, m_ExportStart, m_ExportFolder, batchTriggerFileName);
                m_IndexBatchTriggerDone = true;
            }

            if (null != m_IndexBatch)
            {
                m_IndexBatch.StartBatch(m_Batch, m_ReleaseData, m_LicenseData, m_ExportStart, m_ExportFolder, batchFileName);
                m_IndexBatchDone = true;
            }

            if (null != m_IndexDocument)
            {
                m_IndexDocument.StartBatch(m_Batch, m_ReleaseData, m_LicenseData, m_ExportStart, m_ExportFolder);
                m_IndexDocumentDone = true;
            }

            if (null != m_Text)
            {
                m_Text.StartBatch(m_Batch, m_Exporters, m_ReleaseData, m_LicenseData, m_ExportStart, m_ExportFolder);
                m_TextDone = true;
            }
        }


        private static string Folder(Dictionary<string, string> indexFields, string folder)
        {
            foreach (KeyValuePair<string, string> pair in indexFields)
            {
                // Placeholders take the form {@Label}; labels not present in the document stay in
                // the path unchanged.
                folder = folder.Replace("{@" + pair.Key + "}", pair.Value);
            }
            return folder;
        }

        /// <summary>
        /// Track one file for potential deletion
        /// </summary>
        /// <param name="fileName">(Existing) file</param>
        private void RetryTrack(string fileName)
        {
            Retry(Mode.Track, fileName, null);
        }

        /// <summary>
        /// Retry a (possibly prohibited) operation
        /// </summary>
        private void Retry(Mode mode, string fileName, string destinationFileName)
        {
            // Only missing file or directory errors are retried: up to 4 retries per call with a
            // 6-second pause, and at most 100 retries over the whole session; any other
            // IOException propagates at once.
            for (int retry = 0; ; retry++)
            {
                try
                {
                    switch (mode)
                    {
                        case Mode.Move:
                            File.Move(fileName, destinationFileName);
                            break;
                        case Mode.Copy:
                            File.Copy(fileName, destinationFileName);
                            break;
                        case Mode.Track:
                            TrackFile(fileName);
                            break;
                        default:
                            throw new Exception("Unexpected Retry mode: " + mode.ToString());
                    }

                    break;
                }
                catch (IOException exception)
                {
                    if (exception is FileNotFoundException ||exception is DirectoryNotFoundException)
                    {
                        if (4 > retry)
                        {
                            // m_ExportRetryCount is reset only in CustomizeSettings, so once the
                            // session budget of 100 is spent every such error fails immediately.
                            if (++m_ExportRetryCount <= MaxiExportRetries)
                            {
                                Thread.Sleep(RetryDelay * 1000);
                                continue;
                            }
                        }
                        throw;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Track one file for potential deletion
        /// </summary>
        /// <param name="fileName">(Existing) file</param>
        private void TrackFile(string fileName)
        {
            // Creates the parent directory even for a file already tracked, so a retried call can
            // recreate a folder removed meanwhile.
            if (!string.IsNullOrEmpty(fileName))
            {
                if (!m_TrackFiles.Contains(fileName))
                {
                    m_TrackFiles.Add(fileName);
                    // Walks upward from the file and records each ancestor that does not exist
                    // yet, stopping at the first existing one, so cleanup removes only folders
                    // this export created.
                    if (!m_TrackDirectories.Contains(fileName))
                    {
                        // Some extra steps are required because some directories may be deleted, too, even if they existed before
                        string path = fileName;
                        List<string> temp = new List<string>();
                        for (; ; )
                        {
                            path = Path.GetDirectoryName(path);
                            if (string.IsNullOrEmpty(path) || Directory.Exists(path))
                            {
                                break;
                            }
                            temp.Add(path);
                        }
                        // Added outermost first, e.g. C:\Out\A\B for a file in C:\Out\A\B with
                        // only C:\Out existing gives A then A\B; cleanup walks the list backwards
                        // to delete children before parents.
                        for (int i = temp.Count; 0 <= --i; )
                        {
                            string directory = temp[i];
                            if (!m_TrackDirectories.Contains(directory))
                            {
                                m_TrackDirectories.Add(directory);
                            }
                        }
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            }
        }

        /// <summary>
        /// Delete all tracked files, when error occurred during release
        /// </summary>
        private void DeleteTrackFiles()
        {
            // Tracked files are deleted whether or not they were ever written, which is why names
            // are tracked before the file exists.
            foreach(string fileName in m_TrackFiles)
            {
                GALRANIA.Common.Utilities.DeleteFile(fileName);
            }

            for (int i = m_TrackDirectories.Count; 0 <= --i; )
            {
                // Remove each directory that does not contain more directories and files
                string directoryName = m_TrackDirectories[i];
                // A directory is removed only when empty, so files placed there by others keep it.
                if (Directory.Exists(directoryName) && Directory.GetDirectories(directoryName, "*.*").Length == 0 &&
                    Directory.GetFiles(directoryName, "*.*").Length == 0)
                {
                    Directory.Delete(directoryName);
                }
            }
        }

        #endregion

        #region Release multipage

        /// <summary>
        /// Export one document
        /// </summary>
        /// <param name="nullFieldDocument"></param>
        public void Release(IDocument nullFieldDocument)
        {
            // Wrapped so missing index values are not passed on as null.
            IDocument doc = new NoNullFieldDocument(nullFieldDocument);
            try
            {
                Export(doc);
            }
            catch (Exception exception)
            {
                // Prefixes the document number while keeping the original exception as inner
                // exception.
                throw new Exception(string.Format("Document {0}: {1}", doc.Number, exception.Message), exception);
            }
        }

        /// <summary>
        /// Export one document
        /// </summary>
        /// <param name="doc"></param>
        private void Export(IDocument doc)
        {
            // Stamping wraps the document before normalization, so the stamp is part of the
            // converted output.
            if (null != m_ImageConverter)
            {
                if (!m_Activated)
                {
                    doc = new StampedDocument(doc);
                }
                doc = new NormalizedDocument(m_FileTypeConverter, doc);
            }

            Dictionary<string, string> indexFields = new Dictionary<string, string>();
            List<string> indexValues = new List<string>();
            for (int i = 0; i < doc.IndexDataCount; i++)
            {
                // Dictionary.Add throws on a duplicate label, so two index fields with the same
                // label fail the document.
                indexFields.Add(doc.GetIndexDataLabel(i), doc.GetIndexDataValue(i));
                indexValues.Add(doc.GetIndexDataValue(i));
            }

            // The flag is set before the call, so if the batch setup throws it is not retried for
            // the next document.
            if (!m_StartBatchDone)
            {
                m_StartBatchDone = true;
                StartBatch(indexFields, indexValues);
            }

            DateTime exportTime = DateTime.Now;

            DocumentInfo documentInfo = new DocumentInfo();
            string inputFileNameExtensionWithPeriod = string.Empty;

            if (0 < doc.PageCount)
            {
                IPageEx firstPage = doc.GetPage(1) as IPageEx;
                // The property is read only from the first page and falls back to empty when
                // missing or null.
                if ((null != firstPage && !firstPage.Properties.TryGetValue("InputFileName", out inputFileNameExtensionWithPeriod)) || null == inputFileNameExtensionWithPeriod)
                {
                    inputFileNameExtensionWithPeriod = string.Empty;
                }

                if (null == m_ImageConverter)
                {
                    documentInfo = new DocumentInfo();
                    // Without an image converter a single placeholder part covering all pages
                    // still feeds the index writers.
                    FilePartInfo part = new FilePartInfo(string.Empty, doc.PageCount);
                    part.FileName = "No image file name, because no image file is created.";
                    documentInfo.Append(part);
                }
                else if (FolderSettings.ImageLevel.Batch == m_Settings.ImageFileLevel || FolderSettings.ImageLevel.Document == m_Settings.ImageFileLevel)
                {
                    documentInfo = m_ImageConverter.Document(doc, exportTime, indexFields);
                    for (int i = 0, end = documentInfo.Parts.Length; i < end; i++)
                    {
                        FilePartInfo part = documentInfo.Parts[i];

                        string imageFileName = string.Empty;
                        for (int documentFileCount = 1; ; documentFileCount++)
                        {
                            string name;
                            try
                            {
                                // The type extension from settings is used here, whereas
                                // page-level names take the extension of each temporary part file.
                                name = Path.Combine(m_ExportFolder, EvaluateDocumentImageName.Instance.Evaluate(m_Settings.ImageFileName, m_Batch.Name, m_ExportStart, doc.Number, doc.PageCount, exportTime, indexValues, part.PartFileName, inputFileNameExtensionWithPeriod, documentFileCount, m_ImageFileTypeExtension));
                                if (0 == name.Length)
                                {
                                    throw new Exception();
                                }
                            }
                            catch (Exception)
                            {
                                throw new Exception("Invalid image file name.");
                            }

                            if (!File.Exists(name))
                            {
                                imageFileName = name;
                                break;
                            }

                            if (imageFileName == name)
                            {
                                throw new Exception(
                                    string.Format("Image file already exists: {0}", name));
                            }
                            imageFileName = name;
                            // The time is refreshed after a collision so that a name built from
                            // the export time can change on the next attempt.
                            exportTime = DateTime.Now;
                        }

                        SaveImageFile(part.TempFileName, imageFileName);
                        part.FileName = imageFileName;
                    }
                }
                else if (FolderSettings.ImageLevel.Page == m_Settings.ImageFileLevel)
                {
                    // Image side has to use current data to access page file names
                    documentInfo = m_ImageConverter.Document(doc, exportTime, indexFields);
                    for (int i = 0, end = documentInfo.Parts.Length; i < end; i++)
                    {
                        FilePartInfo part = documentInfo.Parts[i];

                        string imageFileName = string.Empty;
                        for (int pageFileCount = 1; ; pageFileCount++)
                        {
                            string name;
                            try
                            {
                                // 1 + i is the page number inside the document, because page level
                                // yields one part per page.
                                name = Path.Combine(m_ExportFolder, EvaluatePageImageName.Instance.Evaluate(m_Settings.ImageFileName, m_Batch.Name, m_ExportStart, doc.Number, doc.PageCount, exportTime, indexValues, 1 + i, inputFileNameExtensionWithPeriod, pageFileCount, Path.GetExtension(part.TempFileName)));
                                if (0 == name.Length)
                                {
                                    throw new Exception();
                                }
                            }
                            catch (Exception)
                            {
                                throw new Exception("Invalid image file name.");
                            }

                            if (!File.Exists(name))
                            {
                                imageFileName = name;
                                break;
                            }

                            if (imageFileName == name)
                            {
                                throw new Exception(
                                    string.Format("Image file already exists: {0}", name));
                            }
                            imageFileName = name;
                            exportTime = DateTime.Now;
                        }

                        SaveImageFile(part.TempFileName, imageFileName);
                        part.FileName = imageFileName;
                    }
                }
                else
                {
                    throw new Exception("Unexpected image level");
                }
            }

            string indexDocumentFileName = string.Empty;

            if (0 < doc.PageCount)
            {
                if (null != m_IndexDocument)
                {
                    for (int documentFileCount = 1; ; documentFileCount++)
                    {
                        string name;
                        try
                        {
                            name = EvaluateDocumentIndexName.Instance.Evaluate(m_Settings.DocumentIndexFileName, m_ExportFolder, m_Batch.Name, m_ExportStart, doc.Number, doc.PageCount, exportTime, indexValues, inputFileNameExtensionWithPeriod, documentFileCount, m_IndexDocument.DefaultExtension);
                            if (0 == name.Length)
                            {
                                throw new Exception();
                            }
                        }
                        catch (Exception)
                        {
                            throw new Exception("Invalid document index file name.");
                        }

                        if (!File.Exists(name))
                        {
                            if (!Path.IsPathRooted(name))
                            {
                                throw new Exception("The Document index file name definition must start with a folder.");
                            }

                            indexDocumentFileName = name;
                            break;
                        }

                        if (indexDocumentFileName == name)
                        {
                            throw new Exception(
                                string.Format("Document index file already exists: {0}", indexDocumentFileName));
                        }
                        indexDocumentFileName = name;
                    }
                }

                // Called even when no document index is configured; an empty name is skipped by
                // tracking.
                RetryTrack(indexDocumentFileName);
            }

            // Global image level
            FilePartInfo[] indexParts = documentInfo.Parts;

            // At page level only the first page's part is handed to the index writers, so the
            // document is referenced by its first page file.
            if (m_Settings.ImageFileLevel == FolderSettings.ImageLevel.Page && 0 != indexParts.Length)
            {
                indexParts = new FilePartInfo[] { documentInfo.Parts[0] };
            }

            if (null != m_IndexBatch)
            {
                m_IndexBatch.Document(doc, m_BatchImageFileName, indexParts, exportTime, inputFileNameExtensionWithPeriod);
            }

            // Documents without pages get no document index file.
            if (0 < doc.PageCount && null != m_IndexDocument)
            {
                m_IndexDocument.Document(doc, indexDocumentFileName, indexParts, exportTime, inputFileNameExtensionWithPeriod);
            }

            if (null != m_Text)
            {
                if (FolderSettings.FullTextLevel.Document == m_Settings.FullTextFileLevel)
                {
                    string fulltextDocumentFileName = string.Empty;
                    for (int documentFileCount = 1; ; documentFileCount++)
                    {
                        string name;
                        try
                        {
                            // m_BatchPageNumber is passed but not advanced at document level; it
                            // only counts pages when full text is written per page.
                            name = EvaluateDocumentFullTextName.Instance.Evaluate(m_Settings.FullTextFileName, m_ExportFolder, m_Batch.Name, m_ExportStart, m_BatchPageNumber, doc.Number, doc.PageCount, exportTime, indexValues, inputFileNameExtensionWithPeriod, documentFileCount, m_Text.DefaultExtension);
                            if (0 == name.Length)
                            {
                                throw new Exception();
                            }
                        }
                        catch (Exception)
                        {
                            throw new Exception("Invalid full text file name.");
                        }

                        if (!File.Exists(name))
                        {
                            if (!Path.IsPathRooted(name))
                            {
                                throw new Exception("The Full text file name definition must start with a folder.");
                            }

                            fulltextDocumentFileName = name;
                            break;
                        }

                        if (fulltextDocumentFileName == name)
                        {
                            throw new Exception(
                                string.Format("Full text file already exists: {0}", name));
                        }
                        fulltextDocumentFileName = name;
                    }

                    RetryTrack(fulltextDocumentFileName);
                    m_Text.Document(doc, fulltextDocumentFileName);
                }
                else
                {
                    for (int pageInDocument = 1; pageInDocument <= doc.PageCount; pageInDocument++)
                    {
                        string fulltextPageFileName = string.Empty;
                        for (int pageFileCount = 1; ; pageFileCount++)
                        {
                            string name;
                            try
                            {
                                name = EvaluatePageFullTextName.Instance.Evaluate(m_Settings.FullTextFileName, m_ExportFolder, m_Batch.Name, m_ExportStart, m_BatchPageNumber, doc.Number, doc.PageCount, exportTime, indexValues, pageInDocument, inputFileNameExtensionWithPeriod, pageFileCount, m_Text.DefaultExtension);
                                if (0 == name.Length)
                                {
                                    throw new Exception();
                                }
                            }
                            catch (Exception)
                            {
                                throw new Exception("Invalid full text file name.");
                            }

                            if (!File.Exists(name))
                            {
                                if (!Path.IsPathRooted(name))
                                {
                                    throw new Exception("The Full text file name definition must start with a folder.");
                                }

                                fulltextPageFileName = name;
                                break;
                            }

                            if (fulltextPageFileName == name)
                            {
                                throw new Exception(
                                    string.Format("Full text file already exists: {0}", name));
                            }
                            fulltextPageFileName = name;
                        }

                        RetryTrack(fulltextPageFileName);
                        m_Text.Page(doc, doc.GetPage(pageInDocument), fulltextPageFileName);
                        // Counts pages across the whole batch and restarts at 1 in StartBatch.
                        m_BatchPageNumber++;
                    }
                }
            }
        }

        /// <summary>
        /// Save image file with backup
        /// </summary>
        /// <param name="partTempFileName">Source file name. Tracked for delete</param>
        /// <param name="documentFileName">Destination file name. Tracked for delete</param>
        private void SaveImageFile(string partTempFileName, string documentFileName)
        {
            // First, save with a different extension in order to be able to restore the prescribed name after a potential crash
            string tempFileName = documentFileName +
                (".tmp" == Path.GetExtension(documentFileName) ? ".temp" : ".tmp");
            // The file is moved under a .tmp name first; a name already ending in .tmp gets .temp
            // instead so the intermediate never equals the target.
            RetryTrack(tempFileName);
            Retry(Mode.Move, partTempFileName, tempFileName);

            // Now the other file is valid completely, move it to the prescribed destination folder

            if (!string.IsNullOrEmpty(m_BackupFolder))
            {
                // The backup keeps the path relative to the export folder, e.g. export C:\Out\ and
                // file C:\Out\A\x.pdf give Backup\A\x.pdf; this requires the file to lie inside
                // the export folder.
                string path = Path.Combine(m_BackupFolder, documentFileName.Substring(m_ExportFolder.TrimEnd(new Char[] { '\\' }).Length + 1));
                RetryTrack(path);
                // The backup is copied from the complete intermediate before the final move, so it
                // never holds a partial file.
                Retry(Mode.Copy, tempFileName, path);
            }

            RetryTrack(documentFileName);
            Retry(Mode.Move, tempFileName, documentFileName);

            // Confirms the final move: the intermediate must be gone and the target present.
            if (File.Exists(tempFileName) || !File.Exists(documentFileName))
            {
                throw new Exception(string.Format("Unable to remove the temporary extension of file: {0}", tempFileName));
            }
        }

        #endregion

        #region Not supported methods

        /// <summary>
        /// Multipage connector get called with single page methods too: not supported
        /// </summary>
        /// <param name="doc">Input document</param>
        /// <returns>Index fields</returns>
        public object StartDocument(IDocument doc)
        {
            throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
        }

        /// <summary>
        /// Multipage connector get called with single page methods too: not supported
        /// </summary>
        /// <param name="page">Page</param>
        public void Release(IPage page)
        {
            throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
        }

        /// <summary>
        /// Multipage connector get called with single page methods too: not supported
        /// </summary>
        /// <param name="doc">Input document</param>
        /// <param name="handle">Ending document context object</param>
        /// <param name="result">Document release result so far</param>
        public void EndDocument(IDocument doc, object handle, ReleaseResult result)
        {
            throw new Exception(string.Format("Multipage connector is called like a single-page one: {0}", Name));
        }

        #endregion

        #region End

        /// <summary>
        /// End export batch
        /// </summary>
        /// <param name="batch">Input batch</param>
        /// <param name="handle">Batch context as returned by StartBatch</param>
        /// <param name="result">Batch release result so far</param>
        public void EndBatch(IBatch batch, object handle, ReleaseResult result)
        {
            if (m_ImageConverterDone)
            {
                // The batch image, if any, is saved under the name fixed in StartBatch; more than
                // one part is rejected because that name was reserved for a single file.
                DocumentInfo info = m_ImageConverter.EndBatch(result);
                if (1 < info.Parts.Length)
                {
                    throw new Exception("Batch image file may not be split.");
                }

                if (0 != info.Parts.Length)
                {
                    FilePartInfo part = info.Parts[0];
                    SaveImageFile(part.TempFileName, m_BatchImageFileName);
                    part.FileName = m_BatchImageFileName;
                }
            }

            // Writers close in reverse of their StartBatch order, after the image is saved.
            if (m_TextDone)
            {
                m_Text.EndBatch(result);
            }

            if (m_IndexDocumentDone)
            {
                m_IndexDocument.EndBatch(result);
            }

            if (m_IndexBatchDone)
            {
                m_IndexBatch.EndBatch(result);
            }

            if (m_IndexBatchTriggerDone)
            {
                m_IndexBatchTrigger.EndBatch(result);
            }
        }

        /// <summary>
        /// End export
        /// </summary>
        /// <param name="handle">Ending fields from StartRelease</param>
        /// <param name="result">Batch release result so far</param>
        public void EndRelease(object handle, ReleaseResult result)
        {
            try
            {
                // Created files and folders are removed only when the release did not succeed; the
                // temporary directory is closed in every case.
                if (ReleaseResult.OK != result)
                {
                    DeleteTrackFiles();
                }
            }
            finally
            {
                TempDirectory.Close();
            }
        }

        #endregion

        #region Setup release

        /// <summary>
        /// Called to setup this release script before it is used by the system.
        /// </summary>
        /// <param name="exporters">Export connector list for settings</param>
        /// <param name="job">The job for which the release script is setup.</param>
        /// <param name="releaseData">Customizable script-specific data. The same values are passed to StartRelease.
        /// This dictionary contains one element per section in the release script properties file and a reference
        /// to the file name of the respective properties file. If the optional [RELEASE] section has been defined
        /// in the properties file, an element has been added to this dictionary for this section as well.</param>
        public void Setup(IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData)
        {
            GALRANIA.Common.Utilities.ExportDate(releaseData);

            m_Settings.Setup(StringId, exporters, job, releaseData, licenseData);
        }

        /// <summary>
        /// Called when the system is being setup
        /// </summary>
        /// <param name="job">The job for which the release script is setup.</param>
        public void CustomizeSettings(IList<IExporter> exporters, IJob job, IApplication licenseData)
        {
            // Resets the session-wide retry budget and forgets the writers chosen for the previous
            // run.
            m_ExportRetryCount = 0;

            m_ImageConverter = null;
            m_ImageFileTypeExtension = string.Empty;
            m_IndexBatchTrigger = null;
            m_IndexBatch = null;
            m_IndexDocument = null;
            m_Text = null;
        }

        /// <summary>
        /// Called at the beginning of a release run. This method is equivalent to IReleaseScript.StartRelease 
        /// but allows for additional information to be passed to the release script. 
        /// The information in the releaseData parameter comes from the *.properties file of the release script.
        /// </summary>
        /// <param name="exporters">Property file format to apply</param>
        /// <param name="indexFields">Items appearing in all records of the batch</param>
        /// <param name="releaseData">Customizable script-specific data. The same values are passed to StartRelease.
        /// This dictionary contains one element per section in the release script properties file and a reference
        /// to the file name of the respective properties file. If the optional [RELEASE] section has been defined
        /// in the properties file, an element has been added to this dictionary for this section as well.</param>
        /// <param name="licenseData">Information about the licensed system</param>
        /// <returns>An object that will be passed back to the
        /// StartDocument method, or null indicating failure.</returns>
        public object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields,
            IDictionary<string, string> releaseData, IApplication licenseData)
        {
            // Initializations:
            m_ExportStart = GALRANIA.Common.Utilities.ExportDate(releaseData);
            m_TrackDirectories = new List<string>();
            m_TrackFiles = new List<string>();

            m_Exporters = exporters;
            m_ReleaseData = releaseData;
            m_LicenseData = licenseData;
            // Cleared per release so a failed earlier run cannot make EndBatch call writers that
            // were not started.
            m_IndexBatchTriggerDone = m_IndexBatchDone = m_IndexDocumentDone = m_TextDone = m_ImageConverterDone = false;

            ExportConnectorSettings.CreateInstance(StringId, licenseData.SerialNumber, GALRANIA.Common.Utilities.LicenseLevel(licenseData));
            // Activation is checked once per release and governs both the demo limits and
            // stamping.
            m_Activated = ExportConnectorSettings.Instance.CheckActivated();

            TempDirectory.Open(StringId, 839999999);

            // Setup type of image converter
            foreach(IExporter exporter in exporters)
            {
                // The file type converter is taken from the exporters supplied by the host;
                // without it the release cannot start.
                if (exporter.Id == new Guid("{E783CBD1-2BB3-41EA-A725-72DEDF556ABF}") && exporter is IPageOutputConverter)
                {
                    m_FileTypeConverter = exporter as IPageOutputConverter;
                    break;
                }
            }
            if (null == m_FileTypeConverter)
            {
                throw new Exception("Cannot find file type converter.");
            }

            ICBExporter[] cbExporters = 
            {
                new ExporterImagePdf(),
                new ExporterImagePdfStd(),
                new ExporterImageTif(),
                new ExporterImageJpg(),

                new ExporterIndexBatchTriggerXml(),

                new ExporterIndexBatchTxt(),
                new ExporterIndexBatchXml(),
                new ExporterIndexBatchCustom(),

                new ExporterIndexDocumentTxt(),
                new ExporterIndexDocumentXml(),
                new ExporterIndexDocumentCustom(),

                new ExporterTextTxt()
            };
            foreach(ICBExporter exporter in cbExporters)
            { 
                // The extension is recorded for the configured type even when image files are not
                // created, since document-level names use it.
                if(m_Settings.ImageFileCreate && m_Settings.ImageFileType == exporter.Id)
                {
                    m_ImageConverter = (ICBExporterImage)exporter;
                }
                if (m_Settings.ImageFileType == exporter.Id)
                {
                    m_ImageFileTypeExtension = exporter.DefaultExtension;
                }

                if (m_Settings.BatchTriggerCreate && m_Settings.BatchTriggerFileType == exporter.Id)
                {
                    m_IndexBatchTrigger = (ICBExporterIndexBatchTrigger)exporter;
                }

                if (m_Settings.BatchIndexCreate && m_Settings.BatchIndexFileType == exporter.Id)
                {
                    m_IndexBatch = (ICBExporterIndexBatch)exporter;
                }

                // A document index is not used when images are written per batch.
                if (m_Settings.ImageFileLevel != FolderSettings.ImageLevel.Batch && m_Settings.DocumentIndexCreate && m_Settings.DocumentIndexFileType == exporter.Id)
                {
                    m_IndexDocument = (ICBExporterIndexDocument)exporter;
                }

                if (m_Settings.FullTextCreate && m_Settings.FullTextFileType == exporter.Id)
                {
                    m_Text = (ICBExporterText)exporter;
                }
            }

            // Setup image & exporter types settings
            if (null != m_ImageConverter)
            {
                // Each selected writer reads its own settings before the first batch starts.
                CB_Folder.CB_Exporter.Utilities.Deserialize(m_ImageConverter, m_Settings.ExporterSettings);
            }

            if (null != m_IndexBatchTrigger)
            {
                CB_Folder.CB_Exporter.Utilities.Deserialize(m_IndexBatchTrigger, m_Settings.ExporterSettings);
            }

            if (null != m_IndexBatch)
            {
                CB_Folder.CB_Exporter.Utilities.Deserialize(m_IndexBatch, m_Settings.ExporterSettings);
            }

            if (null != m_IndexDocument)
            {
                CB_Folder.CB_Exporter.Utilities.Deserialize(m_IndexDocument, m_Settings.ExporterSettings);
            }

            if (null != m_Text)
            {
                CB_Folder.CB_Exporter.Utilities.Deserialize(m_Text, m_Settings.ExporterSettings);
            }

            return null;
        }

        /// <summary>
        /// Called when the system is being setup
        /// </summary>
        /// <param name="indexFields">Parameter is not needed</param>
        /// <param name="releaseData">Parameter is not needed</param>
        public void Setup(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData)
        {
            /* This method will never be called anyway:
                 * If it is marked as IReleaseScript: it should be implemented
                 * If it is marked as IReleaseScript2: v1.0 (this) Setup method will never be called
                 */
            throw new Exception("Obsolete method is called: Setup() v1.0");
        }

        /// <summary>
        /// Called at the beginning of a release run. This method is equivalent to IReleaseScript.StartRelease 
        /// but allows for additional information to be passed to the release script. 
        /// The information in the releaseData parameter comes from the *.properties file of the release script.
        /// </summary>
        /// <param name="indexFields">Parameter is not needed</param>
        /// <param name="releaseData">Parameter is not needed</param>
        /// <returns>Parameter is not needed: Exception is returned</returns>
        public object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData)
        {
            /* This method will never be called anyway:
             * If it is marked as IReleaseScript: it should be implemented
             * If it is marked as IReleaseScript2: v1.0 (this) StartRelease method will never be called
             */
            throw new Exception("Obsolete method is called: StartRelease() v1.0");
        }

        #endregion

        #region Product information

        /// <summary>
        /// Provide product information.
        /// </summary>
        /// <param name="parameters">List of requested information item names.</param>
        /// <returns>The provided information: empty lines or null: not provided.</returns>
        public IDictionary<string, string[]> ProductInfos(IDictionary<string, string[]> parameters)
        {
            IDictionary<string, string[]> info = new Dictionary<string, string[]>();

            info.Add("CB.Id",  new string[] { "0", Id.ToString(), Name, StringId, 
                Assembly.GetAssembly(GetType()).GetName().Version.ToString(), 
                "Kofax Express,Export Connectors", // Path of the product in the info window
                "Kofax Express,3.3" }); // Compatibile products that have to have common dir files

            // Install dir files (every exe, dll that belongs to the product)
            info.Add("CB.Exp.Bin", new string[] { "CB_Folder_Ext_3.3.dll",
                                                  "CB_Folder_Ext_3.3.exe" });
            // Files listed here are removed only when this is the last product using them.
            info.Add("CB.Exp.Bin.DelIfLast", new string[] { "Interop.LIBNAME.dll",
                                                            "CB_ProductInfo.dll" });

            return info;
        }

        #endregion

        private enum Mode
        {
            Move,
            Copy,
            Track
        }
    }
}
