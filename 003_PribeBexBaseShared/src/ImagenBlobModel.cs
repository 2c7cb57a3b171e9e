/*
 * Image held as a file extension, a MIME type and a data URL string.
 */
namespace PribeBex.Base.Shared
{
    public class ImagenBlobModel
    {
        public string ExtensionArchivo { get; set; }
        public string MimeType { get; set; }
        public string DataUrl { get; set; }
    }
}
