using GALRANIA.Common.PdfLibEx.Drawing;

namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies whether PDFsharp embeds a font always, never, automatically, or whatever the General Settings store in per-machine font settings.
    /// </summary>
    public enum PdfFontEmbedding
    {
        /// <summary>
        /// Default embedding behaviour from font settings in registry.
        /// </summary>
        Default,

        /// <summary>
        /// Do not embed font.
        /// </summary>
        None,

        /// <summary>
        /// Always embed font.
        /// </summary>
        Always,

        /// <summary>
        /// Let PDFsharp decide whether to embed font.
        /// </summary>
        Automatic
    }
}
