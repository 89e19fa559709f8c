// Stands in for Android.Graphics.Bitmap and BitmapFactory: an image kept as its encoded bytes (no decoding or re-encoding).
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
	public class Bitmap : Java.Lang.Object
	{
		public enum CompressFormat { Jpeg = 0, Png = 1, Webp = 2 }

		internal byte [] Encoded;

		public Bitmap (int width, int height) { Width = width; Height = height; }

		public int Width { get; }
		public int Height { get; }
		public float Rotation { get; private set; }

		public static Bitmap CreateBitmap (Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			bool turned = m != null && ((int) m.Rotation / 90) % 2 != 0;
			return new Bitmap (turned ? height : width, turned ? width : height) { Encoded = source.Encoded, Rotation = source.Rotation + (m?.Rotation ?? 0) };
		}

		/// <summary>Writes the image's bytes as they were read (the stand-in does not re-encode).</summary>
		public Task<bool> CompressAsync (CompressFormat format, int quality, Stream stream)
		{
			if (Encoded != null)
				stream.Write (Encoded, 0, Encoded.Length);
			return Task.FromResult (Encoded != null);
		}
	}

	public static class BitmapFactory
	{
		/// <summary>Reads the image bytes; the size comes from a PNG header, else is unknown (0).</summary>
		public static async Task<Bitmap> DecodeStreamAsync (Stream stream)
		{
			var ms = new MemoryStream ();
			await stream.CopyToAsync (ms);
			var b = ms.ToArray ();
			bool png = b.Length >= 24 && b [1] == 'P' && b [2] == 'N' && b [3] == 'G';
			int Be (int i) => b [i] << 24 | b [i + 1] << 16 | b [i + 2] << 8 | b [i + 3];
			return new Bitmap (png ? Be (16) : 0, png ? Be (20) : 0) { Encoded = b };
		}
	}
}
