namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies color space of the XColor structure
    /// </summary>
    /// <remarks>
    /// We support the RGB color space based on the Adobe sRGB ICC color space (XGraphics) and the CMYK color space for PDF (XGraphics). A
    /// CMYK color is transformed into RGB when used for drawing (print emulation). A newly created XColor instance is
    /// in the RGB color space. A CMYK color is always created as CMYK color. If an XColor object has a defined CMYK value,
    /// the content is subject to printer color emulation for all color related activities. XColor guarantees that CMYK to RGB transformations
    /// are cached. So you don’t have to worry about transformed colors when you draw elements with the same XColor in a loop.
    /// </remarks>
    public enum XColorSpace
    {
        /// <summary>
        /// RGB color space.
        /// </summary>
        Rgb = 0,

        /// <summary>
        /// CMYK color space.
        /// </summary>
        Cmyk = 1,

        /// <summary>
        /// GrayScale color space.
        /// </summary>
        GrayScale = 2
    }

    /// <summary>
    /// Specifies how the currently selected clipping region is combined with the new region.
    /// </summary>
    public enum XCombineMode
    {
        /// <summary>
        /// The new region replaces the existing one.
        /// </summary>
        Replace = 0,

        /// <summary>
        /// The two regions are combined such that the resulting region is the intersection of both regions.
        /// </summary>
        Intersect = 1,

        /// <summary>
        /// The two regions are combined such that the resulting region is the union of both regions.
        /// </summary>
        Union = 2,

        /// <summary>
        /// The two regions are combined such that the resulting region is the union of both minus their intersection.
        /// </summary>
        Xor = 3,

        /// <summary>
        /// The resulting region is that part of the existing region, which is outside the new region.
        /// </summary>
        Exclude = 4,

        /// <summary>
        /// The resulting region is that part of the new region, which is outside the existing one.
        /// </summary>
        Complement = 5
    }

    /// <summary>
    /// Specifies how the interior of a path is determined.
    /// </summary>
    public enum XFillMode
    {
        /// <summary>
        /// Specifies the alternate fill mode.
        /// </summary>
        Alternate = 0,

        /// <summary>
        /// Specifies the winding fill mode.
        /// </summary>
        Winding = 1
    }
}
