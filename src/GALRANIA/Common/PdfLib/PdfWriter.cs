namespace GALRANIA.Common.PdfLib
{
    /// <summary>
    /// Writes PDF files with PDFsharp.
    /// </summary>
    public class PdfWriter
    {
        public enum Compliance
        {
            Pdf,
            PdfA
        }
    }
}
