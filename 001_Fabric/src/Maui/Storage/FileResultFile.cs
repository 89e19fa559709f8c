using System.IO;
using System.Threading.Tasks;

namespace Fabric.Maui.Storage
{
    /// <summary>
    /// A file the user picked or captured, read from where it lies.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        /// <summary>The MIME type, from the file's extension.</summary>
        public string ContentType => Path.GetExtension(FullPath).ToLowerInvariant() switch
        {
            ".png" => FileMimeTypes.ImagePng,
            ".jpg" or ".jpeg" => FileMimeTypes.ImageJpg,
            ".pdf" => FileMimeTypes.Pdf,
            ".txt" => FileMimeTypes.TextPlain,
            _ => FileMimeTypes.OctetStream,
        };

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
