/*
 * Defines MIME type string constants, including wildcard forms, and an enum of three file provider
 * location choices.
 */
namespace Fabric.Maui.Storage
{
    static class FileMimeTypes
    {
        internal const string All = "*/*";
        internal const string ImageAll = "image/*";
        internal const string ImagePng = "image/png";
        internal const string ImageJpg = "image/jpeg";
        internal const string VideoAll = "video/*";
        internal const string EmailMessage = "message/rfc822";
        internal const string Pdf = "application/pdf";
        internal const string TextPlain = "text/plain";
        internal const string OctetStream = "application/octet-stream";
    }    

    public enum FileProviderLocation
    {
        /// <summary>
        /// As the zero value, this is what an unset field of this enum holds.
        /// </summary>
        PreferExternal = 0,
        Internal = 1,
        External = 2,
    }
}
