// Stands in for Android.Net.Uri: a parsed URI string.
namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri (string text) { this.text = text; }

		public static Uri Parse (string text) => new Uri (text);
		/// <summary>
		/// Null gives an empty string; Android's Uri.encode gives null.
		/// </summary>
		public static string Encode (string s) => System.Uri.EscapeDataString (s ?? "");

		public string Scheme { get { int i = text.IndexOf (':'); return i < 0 ? null : text.Substring (0, i); } }
		public override string ToString () => text;
	}
}
