namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies how to create an PDF XGraphics from an existing page.
    /// </summary>
    public enum XGraphicsPdfPageOptions
    {
        /// <summary>
        /// Appended to existing page content.
        /// </summary>
        Append,

        /// <summary>
        /// Inserted before an existing page content.
        /// </summary>
        Prepend,

        /// <summary>
        /// Replaces the existing page content.
        /// </summary>
        Replace
    }
}
