// Stands in for Android.Media.ExifInterface: reads the orientation tag from a JPEG's EXIF block.
using System;
using System.IO;

namespace Android.Media
{
	public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		readonly int? orientation;

		public ExifInterface (Stream stream)
		{
			var b = new MemoryStream ();
			stream.CopyTo (b);
			orientation = ReadOrientation (b.ToArray ());
		}

		/// <summary>
		/// Only the orientation tag is read, and only from JPEG data; any other tag gives null,
		/// whereas Android's ExifInterface returns any tag the image holds.
		/// </summary>
		public string GetAttribute (string tag) => tag == TagOrientation ? orientation?.ToString () : null;

		/// <summary>Walks JPEG segments to APP1 "Exif", then IFD0 for tag 0x0112.</summary>
		static int? ReadOrientation (byte [] d)
		{
			if (d.Length < 4 || d [0] != 0xFF || d [1] != 0xD8)
				return null;
			for (int p = 2; p + 4 <= d.Length && d [p] == 0xFF;) {
				int marker = d [p + 1], len = d [p + 2] << 8 | d [p + 3];
				if (marker == 0xE1 && p + 10 <= d.Length && d [p + 4] == 'E' && d [p + 5] == 'x' && d [p + 6] == 'i' && d [p + 7] == 'f') {
					int t = p + 10;
					bool le = d [t] == 'I';
					int U16 (int i) => le ? d [i] | d [i + 1] << 8 : d [i] << 8 | d [i + 1];
					int U32 (int i) => le ? U16 (i) | U16 (i + 2) << 16 : U16 (i) << 16 | U16 (i + 2);
					int ifd = t + U32 (t + 4);
					for (int n = U16 (ifd), e = ifd + 2; n-- > 0 && e + 12 <= d.Length; e += 12)
						if (U16 (e) == 0x0112)
							return U16 (e + 8);
					return null;
				}
				p += 2 + len;
			}
			return null;
		}
	}
}
