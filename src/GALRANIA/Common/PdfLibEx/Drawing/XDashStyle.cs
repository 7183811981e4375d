namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies the dash style of a pen.
    /// </summary>
    public enum XDashStyle
    {
        /// <summary>
        /// Specifies a solid line.
        /// </summary>
        Solid = 0,

        /// <summary>
        /// Specifies a dashed line.
        /// </summary>
        Dash = 1,

        /// <summary>
        /// Specifies a dotted line.
        /// </summary>
        Dot = 2,

        /// <summary>
        /// Specifies a line alternating dashes and dots.
        /// </summary>
        DashDot = 3,

        /// <summary>
        /// Specifies a line alternating between two dashes and a dot.
        /// </summary>
        DashDotDot = 4,

        /// <summary>
        /// Specifies a user defined custom dash pattern.
        /// </summary>
        Custom = 5
    }

}
