namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies the unit used to measure coordinates in drawing operations.
    /// </summary>
    public enum XGraphicsUnit
    {
        /// <summary>
        /// Measure is in point (1/72 inch).
        /// </summary>
        Point = 0,

        /// <summary>
        /// Measure is in inch.
        /// </summary>
        Inch = 1,

        /// <summary>
        /// Measure is in millimeter.
        /// </summary>
        Millimeter = 2,

        /// <summary>
        /// Measure is in centimeter.
        /// </summary>
        Centimeter = 3,

        /// <summary>
        /// Measure is in presentation units.
        /// </summary>
        Presentation = 4,
    }
}
