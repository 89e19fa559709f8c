// Stands in for Android.Graphics.Color: an ARGB colour value.
namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color (int argb) { this.argb = argb; }
		public Color (int r, int g, int b) : this (r, g, b, 255) { }
		public Color (int r, int g, int b, int a) { argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff); }

		public byte A => (byte) (argb >> 24);
		public byte R => (byte) (argb >> 16);
		public byte G => (byte) (argb >> 8);
		public byte B => (byte) argb;

		public int ToArgb () => argb;
		public static Color Argb (int a, int r, int g, int b) => new Color (r, g, b, a);

		public static Color Black => new Color (0, 0, 0);
		public static Color White => new Color (255, 255, 255);
		public static Color Green => new Color (0, 255, 0);
		public static Color Transparent => new Color (0);

		public static implicit operator int (Color c) => c.argb;
		public override string ToString () => $"#{(uint) argb:X8}";
	}
}
