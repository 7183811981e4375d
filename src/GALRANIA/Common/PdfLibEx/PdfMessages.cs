/*
 * Enumerations for page orientation, PDF colour mode (default(PdfColorMode) is Undefined) and
 * internal message ids.
 */
namespace GALRANIA.Common.PdfLibEx
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum PdfColorMode
    {
        Undefined = 0,
        Rgb,
        Cmyk
    }

    internal enum PSMsgID
    {
        SampleMessage1,
        SampleMessage2,
        NameMustStartWithSlash,
        UserOrOwnerPasswordRequired,
        UnexpectedToken,
        UnknownEncryption
    }
}
