// Stand-in for the capture host's SDK (Kofax.Eclipse.Base): only the interfaces and enums that
// the connector calls, written from their callers. The real SDK ships with the host program.
using System;
using System.Collections.Generic;
using System.IO;

namespace Kofax.Eclipse.Base
{
    public enum ReleaseMode { MULTI_PAGE }

    public enum ReleaseResult { OK, FAILED }

    public interface IExporter
    {
        Guid Id { get; }
    }

    /// <summary>A host exporter that writes one page into a file of its own type.</summary>
    public interface IPageOutputConverter : IExporter
    {
        void Convert(IPage page, string outputFileName);
    }

    /// <summary>A document-level host exporter: writes all pages into one file.</summary>
    public interface IExporterEx : IExporter
    {
        bool IsCustomizable { get; }
        void Setup(IJob job, IDictionary<string, string> releaseData, bool flag);
        void Convert(IList<IPage> pages, string outputFileName);
    }

    public interface IPage
    {
        string OutputFileName { get; }
    }

    public interface IPageEx : IPage
    {
        IDictionary<string, string> Properties { get; }
    }

    public interface IDocument
    {
        int Number { get; }
        int PageCount { get; }
        /// <param name="pageNumber">1-based</param>
        IPage GetPage(int pageNumber);
        int IndexDataCount { get; }
        string GetIndexDataLabel(int i);
        string GetIndexDataValue(int i);
    }

    public interface IBatch
    {
        string Name { get; }
        int DocumentCount { get; }
        /// <param name="number">1-based</param>
        IDocument GetDocument(int number);
    }

    public interface IIndexField
    {
        string Label { get; }
    }

    public interface IJob
    {
        IIndexField[] IndexFields { get; }
    }

    public interface IApplication
    {
        string SerialNumber { get; }
        int LicenseLevel { get; }
    }

    public interface IReleaseScript
    {
        Guid Id { get; }
        string Name { get; }
        string Description { get; }
        ReleaseMode WorkingMode { get; }
        bool IsSupported(ReleaseMode mode);
        void DeserializeSettings(Stream input);
        void SerializeSettings(Stream output);
        void Setup(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData);
        object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData);
        object StartBatch(IBatch batch);
        object StartDocument(IDocument doc);
        void Release(IPage page);
        void EndDocument(IDocument doc, object handle, ReleaseResult result);
        void Release(IDocument doc);
        void EndBatch(IBatch batch, object handle, ReleaseResult result);
        void EndRelease(object handle, ReleaseResult result);
    }

    public interface IReleaseScript2 : IReleaseScript
    {
        void Setup(IList<IExporter> exporters, IJob job, IDictionary<string, string> releaseData, IApplication licenseData);
        void CustomizeSettings(IList<IExporter> exporters, IJob job, IApplication licenseData);
        object StartRelease(IList<IExporter> exporters, IIndexField[] indexFields, IDictionary<string, string> releaseData, IApplication licenseData);
    }
}
