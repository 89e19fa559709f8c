using System;
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;

namespace Fabric.Blazor.UI.Shared
{
    /// <summary>
    /// Makes the small copies of photos that the pages show as thumbnails.
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Reads the image file and returns it as PNG bytes, scaled so that its longer side is at
        /// most maxSize pixels; a smaller image keeps its size.
        /// </summary>
        public static byte[] DownsizeImage(string path, int maxSize)
        {
            using var image = Image.Load(path);
            var scale = Math.Min(1d, (double)maxSize / Math.Max(image.Width, image.Height));
            if (scale < 1)
                image.Mutate(x => x.Resize(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))));
            using var stream = new MemoryStream();
            image.SaveAsPng(stream);
            return stream.ToArray();
        }
    }
}
