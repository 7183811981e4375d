namespace GALRANIA.Common.PdfLibEx.Drawing
{
    /// <summary>
    /// Specifies how to start a new path in AddPath.
    /// </summary>
    enum PathStart
    {
        /// <summary>
        /// Specifies to move to the first point of the new path.
        /// </summary>
        MoveTo1st,

        /// <summary>
        /// Specifies to call LineTo to the first point of the new path.
        /// </summary>
        LineTo1st,

        /// <summary>
        /// Ignores the first point. Works like MoveTo1st if no points exists in the path otherwise LineTo1st is used.
        /// </summary>
        Ignore1st
    }

}
