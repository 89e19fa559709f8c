/*
 * Routes every static media call to Default, so assigning another IMediaPicker changes the
 * behaviour for all callers. The built-in folder picker re-reads MediaDirectory on each pick, so a
 * new directory takes effect on the next call, and it chooses by file extension and last write
 * time only.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Fabric.Maui.Storage;

namespace Fabric.Maui.Media
{
    /// <summary>
    /// Title is passed through, but the built-in folder picker does not read it.
    /// </summary>
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// Picks photos and videos through Default. The device's media are the files of
    /// MediaDirectory; a pick takes the newest one of the kind. There is no camera to capture
    /// with, so a capture ends as cancelled (null).
    /// </summary>
    public static class MediaPicker
    {
        public static IMediaPicker Default { get; set; } = new FolderMediaPicker();

        /// <summary>Where the device keeps its photos and videos.</summary>
        public static string MediaDirectory { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        public static bool IsCaptureSupported => Default.IsCaptureSupported;

        public static Task<FileResult> PickPhotoAsync(object from, MediaPickerOptions options = null) => Default.PickPhotoAsync(from, options);

        public static Task<FileResult> CapturePhotoAsync(object from, MediaPickerOptions options = null) => Default.CapturePhotoAsync(from, options);

        public static Task<FileResult> PickVideoAsync(object from, MediaPickerOptions options = null) => Default.PickVideoAsync(from, options);

        public static Task<FileResult> CaptureVideoAsync(object from, MediaPickerOptions options = null) => Default.CaptureVideoAsync(from, options);

        private sealed class FolderMediaPicker : IMediaPicker
        {
            /// <summary>
            /// Lowercase with the dot, compared with the lowercased FileInfo.Extension, so IMG.JPG
            /// counts as a photo.
            /// </summary>
            private static readonly string[] Photos = { ".jpg", ".jpeg", ".png", ".gif", ".webp" };
            private static readonly string[] Videos = { ".mp4", ".3gp", ".mov", ".webm" };

            public bool IsCaptureSupported => false;

            public Task<FileResult> PickPhotoAsync(object from, MediaPickerOptions options = null) => Newest(Photos);

            public Task<FileResult> CapturePhotoAsync(object from, MediaPickerOptions options = null) => Task.FromResult<FileResult>(null);

            public Task<FileResult> PickVideoAsync(object from, MediaPickerOptions options = null) => Newest(Videos);

            public Task<FileResult> CaptureVideoAsync(object from, MediaPickerOptions options = null) => Task.FromResult<FileResult>(null);

            private static Task<FileResult> Newest(string[] extensions)
            {
                // Read once, so the existence check and the listing use the same path.
                var directory = MediaDirectory;
                // A null, empty or missing directory gives null; only the top level is listed, and
                // of a.png written at 10:00 and b.JPG at 11:00, b.JPG wins.
                var file = string.IsNullOrEmpty(directory) || !Directory.Exists(directory) ? null :
                    new DirectoryInfo(directory).EnumerateFiles()
                        .Where(f => extensions.Contains(f.Extension.ToLowerInvariant()))
                        .OrderByDescending(f => f.LastWriteTimeUtc)
                        .FirstOrDefault();
                // The file is only wrapped by its path; it is opened later through
                // FileResult.OpenReadAsync.
                return Task.FromResult(file == null ? null : new FileResult(file.FullName));
            }
        }
    }
}
