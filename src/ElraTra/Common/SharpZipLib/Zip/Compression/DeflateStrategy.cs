namespace ElraTra.Common.SharpZipLib.Zip.Compression
{
    /// <summary>
    /// Strategies for deflation.
    /// </summary>
    internal enum DeflateStrategy
    {
        /// <summary>
        /// The default strategy.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Strategy for filtered data.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// Huffman coding only.
        /// </summary>
        HuffmanOnly = 2
    }
}
