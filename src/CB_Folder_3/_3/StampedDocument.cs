using System.Drawing;
using System.Drawing.Imaging;
using GALRANIA.Common;
using Kofax.Eclipse.Base;

namespace CB_Folder_3._3
{
    /// <summary>
    /// Forwards a document; each page, once and when first asked for, is a copy of the page image
    /// with a demo stamp on it. A bi-level TIFF page stays bi-level.
    /// </summary>
    internal class StampedDocument : ConvertedDocument
    {
        internal StampedDocument(IDocument document)
            : base(document)
        {
        }

        protected override void Convert(IPage page, string fileName)
        {
            Stamp(page.OutputFileName, fileName);
        }

        /// <summary>
        /// Writes a copy of the image with "DEMO" across its middle, as a TIFF file.
        /// </summary>
        private static void Stamp(string inputFileName, string outputFileName)
        {
            using (Image image = Image.FromFile(inputFileName))
            using (Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb))
            {
                bool biLevel = ImageFormat.Tiff.Equals(image.RawFormat) && GALRANIA.Common.ColorMode.BiLevel == new Tiff(inputFileName).ColorMode;
                if (0 < image.HorizontalResolution && 0 < image.VerticalResolution) bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericSansSerif, image.Width / 5, FontStyle.Bold, GraphicsUnit.Pixel))
                using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                    graphics.DrawString("DEMO", font, Brushes.Red, new RectangleF(0, 0, image.Width, image.Height), format);
                }

                Tiff.Save(bitmap, outputFileName, biLevel);
            }
        }
    }
}
