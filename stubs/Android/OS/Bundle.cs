// Stands in for Android.OS.Bundle: a string-keyed bag of values.
using System.Collections.Generic;

namespace Android.OS
{
	/// <summary>
	/// Holds only strings, ints, longs and booleans; Android's Bundle also stores arrays,
	/// parcelables and nested bundles.
	/// </summary>
	public class Bundle : Java.Lang.Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public Bundle () { }
		public Bundle (Bundle other) { if (other != null) PutAll (other); }

		public bool IsEmpty => values.Count == 0;
		public int Size () => values.Count;
		public ICollection<string> KeySet () => new List<string> (values.Keys);
		public bool ContainsKey (string key) => values.ContainsKey (key);
		public void Remove (string key) => values.Remove (key);
		public void PutAll (Bundle other) { foreach (var kv in other.values) values [kv.Key] = kv.Value; }

		public void PutString (string key, string value) => values [key] = value;
		public void PutInt (string key, int value) => values [key] = value;
		public void PutLong (string key, long value) => values [key] = value;
		public void PutBoolean (string key, bool value) => values [key] = value;

		public string GetString (string key) => values.TryGetValue (key, out var v) ? v as string : null;
		public string GetString (string key, string defaultValue) => GetString (key) ?? defaultValue;
		public int GetInt (string key) => GetInt (key, 0);
		public int GetInt (string key, int defaultValue) => values.TryGetValue (key, out var v) && v is int i ? i : defaultValue;
		public long GetLong (string key, long defaultValue = 0) => values.TryGetValue (key, out var v) && v is long l ? l : defaultValue;
		public bool GetBoolean (string key) => GetBoolean (key, false);
		public bool GetBoolean (string key, bool defaultValue) => values.TryGetValue (key, out var v) && v is bool b ? b : defaultValue;
	}
}
