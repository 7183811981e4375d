using System;

namespace GALRANIA.Common
{
    public enum ColorMode
    {
        BiLevel,
        Gray,
        Palette,
        Rgb,
        Cmyk
    }

    public class Tiff
    {
        public Tiff(string fileName) { throw new NotImplementedException(); }
        public ColorMode ColorMode { get { throw new NotImplementedException(); } }
    }
}
