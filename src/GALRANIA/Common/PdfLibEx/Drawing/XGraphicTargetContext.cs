namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Defines the available drawing options for XGraphics.
    /// </summary>
    enum XGraphicTargetContext
    {
        /// <summary>
        /// GDI drawing.
        /// </summary>
        GDI = 1,

        /// <summary>
        /// WPF drawing.
        /// </summary>
        WPF = 2
    }
}
