// Stand-in for Splat.Drawing's IBitmap and CompressedBitmapFormat (the package is not served).
using System.IO;
using System.Threading.Tasks;

namespace Splat
{
    /// <summary>The encodings a bitmap can be saved in.</summary>
    public enum CompressedBitmapFormat
    {
        Png,
        Jpeg,
    }

    /// <summary>A platform bitmap that can write itself, encoded, to a stream.</summary>
    public interface IBitmap
    {
        /// <summary>Encodes the bitmap in the given format (quality 0..1, used by Jpeg) into target.</summary>
        Task Save(CompressedBitmapFormat format, float quality, Stream target);
    }
}
