/*
 * Wraps LibTiff.NET for three jobs: telling whether a file's first page is bi-level, merging the
 * pages of several TIFF files into one multipage file, and writing a bitmap as a TIFF. Merging
 * copies a fixed list of layout and compression tags plus the still-compressed strip data of each
 * page, so pages are not decoded or re-encoded. Saving first copies the bitmap into 32-bit ARGB
 * pixels, then writes one strip, either LZW-compressed RGB or CCITT G4 1-bit with a luminance
 * threshold.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using BitMiracle.LibTiff.Classic;
using LibTiff = BitMiracle.LibTiff.Classic.Tiff;

namespace GALRANIA.Common
{
    public enum ColorMode
    {
        BiLevel,
        Other
    }

    /// <summary>
    /// TIFF file facts and writing, through LibTiff.NET.
    /// </summary>
    public class Tiff
    {
        /// <summary>
        /// Tags copied with each page when pages are merged (the strips are copied as they are).
        /// </summary>
        private static readonly TiffTag[] s_PageTags =
        {
            TiffTag.IMAGEWIDTH, TiffTag.IMAGELENGTH, TiffTag.BITSPERSAMPLE, TiffTag.SAMPLESPERPIXEL,
            TiffTag.COMPRESSION, TiffTag.PHOTOMETRIC, TiffTag.FILLORDER, TiffTag.ROWSPERSTRIP,
            TiffTag.PLANARCONFIG, TiffTag.XRESOLUTION, TiffTag.YRESOLUTION, TiffTag.RESOLUTIONUNIT,
            TiffTag.EXTRASAMPLES, TiffTag.COLORMAP, TiffTag.PREDICTOR, TiffTag.T4OPTIONS,
            TiffTag.T6OPTIONS, TiffTag.JPEGTABLES, TiffTag.YCBCRSUBSAMPLING, TiffTag.SAMPLEFORMAT
        };

        private readonly ColorMode m_ColorMode;

        /// <summary>
        /// Reads the colour mode of the first page.
        /// </summary>
        public Tiff(string fileName)
        {
            using (LibTiff tiff = LibTiff.Open(fileName, "r"))
            {
                // BitsPerSample falls back to the TIFF default of 1 when the tag is absent; only
                // the first sample's value is used.
                int bits = tiff.GetFieldDefaulted(TiffTag.BITSPERSAMPLE)[0].ToInt();
                Photometric photometric = (Photometric)tiff.GetField(TiffTag.PHOTOMETRIC)[0].ToInt();
                // Only 1-bit grey-scale counts as bi-level; a 1-bit palette image or an 8-bit grey
                // image, for example, is Other.
                m_ColorMode = 1 == bits && (Photometric.MINISWHITE == photometric || Photometric.MINISBLACK == photometric) ? ColorMode.BiLevel : ColorMode.Other;
            }
        }

        public ColorMode ColorMode { get { return m_ColorMode; } }

        /// <summary>
        /// Writes every page of the input files, in order, into one multipage TIFF.
        /// </summary>
        public static void Merge(IList<string> fileNames, string outputFileName)
        {
            using (LibTiff output = LibTiff.Open(outputFileName, "w"))
            {
                foreach (string fileName in fileNames)
                {
                    using (LibTiff input = LibTiff.Open(fileName, "r"))
                    {
                        do
                        {
                            foreach (TiffTag tag in s_PageTags)
                            {
                                // Tags the input page lacks are skipped, and each page's tags are
                                // set afresh on the new output directory.
                                FieldValue[] values = input.GetField(tag);
                                if (null != values)
                                {
                                    output.SetField(tag, System.Array.ConvertAll(values, value => value.Value));
                                }
                            }
                            output.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                            // Strips keep their compression, so the compression, predictor and
                            // JPEG table tags copied above must describe them.
                            for (int strip = 0; strip < input.NumberOfStrips(); strip++)
                            {
                                byte[] buffer = new byte[input.RawStripSize(strip)];
                                output.WriteRawStrip(strip, buffer, input.ReadRawStrip(strip, buffer, 0, buffer.Length));
                            }
                            // Finishes this output page; ReadDirectory then moves to the next
                            // input page and returns false after the last one.
                            output.WriteDirectory();
                        }
                        while (input.ReadDirectory());
                    }
                }
            }
        }

        /// <summary>
        /// Saves the bitmap with its resolution as an RGB TIFF, or as a 1-bit G4 TIFF where dark
        /// pixels become black.
        /// </summary>
        public static void Save(Bitmap bitmap, string fileName, bool biLevel)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            // Converting to 32bpp ARGB gives one int per pixel with a stride of exactly width*4,
            // which the flat copy below relies on.
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            int[] pixels = new int[width * height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            bitmap.UnlockBits(data);

            using (LibTiff tiff = LibTiff.Open(fileName, "w"))
            {
                tiff.SetField(TiffTag.IMAGEWIDTH, width);
                tiff.SetField(TiffTag.IMAGELENGTH, height);
                tiff.SetField(TiffTag.BITSPERSAMPLE, biLevel ? 1 : 8);
                tiff.SetField(TiffTag.SAMPLESPERPIXEL, biLevel ? 1 : 3);
                tiff.SetField(TiffTag.COMPRESSION, biLevel ? Compression.CCITTFAX4 : Compression.LZW);
                tiff.SetField(TiffTag.PHOTOMETRIC, biLevel ? Photometric.MINISWHITE : Photometric.RGB);
                tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                // The whole image goes into a single strip.
                tiff.SetField(TiffTag.ROWSPERSTRIP, height);
                tiff.SetField(TiffTag.XRESOLUTION, bitmap.HorizontalResolution);
                tiff.SetField(TiffTag.YRESOLUTION, bitmap.VerticalResolution);
                tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                // Bi-level packs 8 pixels per byte, rounded up, so width 1700 needs 213 bytes; RGB
                // needs 3 bytes per pixel.
                byte[] line = new byte[biLevel ? (width + 7) / 8 : width * 3];
                for (int y = 0; y < height; y++)
                {
                    // Bits are only OR-ed in, so each row must start all white.
                    System.Array.Clear(line, 0, line.Length);
                    for (int x = 0; x < width; x++)
                    {
                        Color color = Color.FromArgb(pixels[y * width + x]);
                        if (!biLevel)
                        {
                            line[3 * x] = color.R;
                            line[3 * x + 1] = color.G;
                            line[3 * x + 2] = color.B;
                        }
                        else if (color.R * 299 + color.G * 587 + color.B * 114 < 128000)
                        {
                            // The test above weighs red, green and blue at 299, 587 and 114 per
                            // thousand against a mid-grey of 128: pure red gives 76245, below
                            // 128000, so it turns black; alpha is ignored. Bits go most
                            // significant first, with 1 meaning black under MinIsWhite: x=10 sets
                            // 0x20 in byte 1.
                            line[x >> 3] |= (byte)(0x80 >> (x & 7));
                        }
                    }
                    tiff.WriteScanline(line, y);
                }
            }
        }
    }
}
