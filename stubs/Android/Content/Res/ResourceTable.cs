// Stands in for the packaged resource table (resources.arsc): ids, names and values of the app's resources, and where its layout XML lies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public static class ResourceTable
	{
		public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
		public const string AppNamespace = "http://schemas.android.com/apk/res-auto";

		static readonly Dictionary<(string type, string name), int> ids = new Dictionary<(string, string), int> ();
		static readonly Dictionary<int, (string type, string name)> names = new Dictionary<int, (string, string)> ();
		static readonly Dictionary<(string type, string name), object> values = new Dictionary<(string, string), object> ();
		static int nextId = 0x7f500000;

		static ResourceTable ()
		{
			Add ("color", "android:white", Android.Resource.Color.White);
			values [("color", "android:white")] = unchecked ((int) 0xffffffff);
			Add ("id", "android:content", Android.Resource.Id.Content);
			Add ("id", "android:home", Android.Resource.Id.Home);
			Add ("id", "android:text1", Android.Resource.Id.Text1);
			Add ("layout", "android:simple_spinner_item", Android.Resource.Layout.SimpleSpinnerItem);
			Add ("layout", "android:simple_spinner_dropdown_item", Android.Resource.Layout.SimpleSpinnerDropDownItem);
		}

		/// <summary>The app's res folder (layout/, values/, ...).</summary>
		public static string ResourceDirectory { get; private set; }

		/// <summary>Takes the ids of an R-style class (nested classes Id, Layout, Color, Dimension, Drawable, Attribute ... of int constants; Styleable holds indexes, not ids).</summary>
		public static void AddIds (Type resourceClass)
		{
			foreach (var nested in resourceClass.GetNestedTypes ().Where (n => n.Name != "Styleable")) {
				var type = nested.Name switch { "Dimension" => "dimen", "Attribute" => "attr", var n => n.ToLowerInvariant () };
				foreach (var f in nested.GetFields (BindingFlags.Public | BindingFlags.Static).Where (f => f.FieldType == typeof (int)))
					Add (type, f.Name, (int) f.GetValue (null));
			}
		}

		public static void Add (string type, string name, int id)
		{
			lock (ids) { ids [(type, name)] = id; names [id] = (type, name); }
		}

		/// <summary>Reads res/values/*.xml (colors, dimensions, integers, strings) and remembers the folder for layouts.</summary>
		public static void Load (string resDirectory)
		{
			ResourceDirectory = resDirectory;
			var valuesDir = Path.Combine (resDirectory, "values");
			if (!Directory.Exists (valuesDir))
				return;
			foreach (var file in Directory.GetFiles (valuesDir, "*.xml"))
				foreach (var e in XDocument.Load (file).Root.Elements ()) {
					var name = (string) e.Attribute ("name");
					if (name != null && e.Name.LocalName is "color" or "dimen" or "integer" or "string" or "bool")
						lock (ids) values [(e.Name.LocalName, name)] = ParseValue (e.Value.Trim ());
				}
		}

		/// <summary>The id of a resource by type and name, made up (and kept) if the app's table lacks it, as aapt would assign one.</summary>
		public static int IdOf (string type, string name)
		{
			lock (ids) {
				if (!ids.TryGetValue ((type, name), out var id))
					Add (type, name, id = ++nextId);
				return id;
			}
		}

		/// <summary>The id of a resource the app has, or 0.</summary>
		public static int Find (string type, string name)
		{
			lock (ids) return ids.TryGetValue ((type, name), out var id) ? id : 0;
		}

		public static (string type, string name)? NameOf (int id)
		{
			lock (ids) return names.TryGetValue (id, out var n) ? n : null;
		}

		public static T Value<T> (int id, string type)
		{
			object v = null;
			lock (ids)
				if (names.TryGetValue (id, out var n) && values.TryGetValue ((type, n.name), out v) && v is string reference && reference.StartsWith ("@")) {
					var r = reference.Substring (1).Split ('/');
					values.TryGetValue ((r [0], r [1]), out v);
				}
			if (v == null)
				throw new Resources.NotFoundException ($"Resource {type} #0x{id:x} ({NameOf (id)?.name}) has no value");
			return (T) Convert.ChangeType (v, typeof (T), CultureInfo.InvariantCulture);
		}

		/// <summary>The default (last) colour of a &lt;selector&gt; file such as res/drawable/name.xml, or null where the resource is no selector file.</summary>
		public static int? SelectorColor (int id)
		{
			if (ResourceDirectory == null || NameOf (id) is not (string type, string name))
				return null;
			var file = Path.Combine (ResourceDirectory, type, name + ".xml");
			var color = File.Exists (file) ? (string) XDocument.Load (file).Root.Elements ("item").LastOrDefault ()?.Attribute (XName.Get ("color", AndroidNamespace)) : null;
			if (color == null)
				return null;
			if (color.StartsWith ("@color/"))
				return Value<int> (Find ("color", color.Substring (7)), "color");
			return (int) ParseValue (color);
		}

		/// <summary>"#AARRGGBB"/"#RRGGBB" to an ARGB int, "12dp"/"12sp"/"12px" to pixels at density 1, numbers to numbers, else the text.</summary>
		public static object ParseValue (string raw)
		{
			if (raw.StartsWith ("#")) {
				var hex = raw.Substring (1);
				if (hex.Length == 3 || hex.Length == 4)
					hex = string.Concat (hex.Select (c => new string (c, 2)));
				var argb = uint.Parse (hex, NumberStyles.HexNumber);
				return (int) (hex.Length == 6 ? argb | 0xff000000 : argb);
			}
			foreach (var unit in new [] { "dip", "dp", "sp", "px", "pt" })
				if (raw.EndsWith (unit) && float.TryParse (raw.Substring (0, raw.Length - unit.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
					return f;
			if (int.TryParse (raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
				return i;
			if (bool.TryParse (raw, out var b))
				return b;
			return raw;
		}
	}
}
