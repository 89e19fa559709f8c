// Stands in for Android.Content.ISharedPreferences: in-memory preferences kept per name for the life of the process.
using System.Collections.Generic;

namespace Android.Content
{
	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains (string key);
		ISharedPreferencesEditor Edit ();
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		string GetString (string key, string defValue);
		bool GetBoolean (string key, bool defValue);
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor Remove (string key);
		ISharedPreferencesEditor Clear ();
		bool Commit ();
		void Apply ();
	}

	class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object> (values); } }
		public bool Contains (string key) { lock (values) return values.ContainsKey (key); }
		public ISharedPreferencesEditor Edit () => new Editor (this);

		T Get<T> (string key, T defValue)
		{
			lock (values) {
				if (!values.TryGetValue (key, out var v))
					return defValue;
				// A value of another type throws System.InvalidCastException here; Android throws
				// ClassCastException.
				return v is T t ? t : throw new System.InvalidCastException ($"Preference '{key}' is a {v?.GetType ().Name}, not {typeof (T).Name}");
			}
		}

		public int GetInt (string key, int defValue) => Get (key, defValue);
		public long GetLong (string key, long defValue) => Get (key, defValue);
		public string GetString (string key, string defValue) => Get (key, defValue);
		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);

		class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object> ();
			readonly HashSet<string> removed = new HashSet<string> ();
			bool clear;

			public Editor (SharedPreferences prefs) { this.prefs = prefs; }

			ISharedPreferencesEditor Put (string key, object value) { changes [key] = value; removed.Remove (key); return this; }
			public ISharedPreferencesEditor PutInt (string key, int value) => Put (key, value);
			public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);
			public ISharedPreferencesEditor PutString (string key, string value) => value == null ? Remove (key) : Put (key, value);
			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
			public ISharedPreferencesEditor Remove (string key) { removed.Add (key); changes.Remove (key); return this; }
			public ISharedPreferencesEditor Clear () { clear = true; return this; }

			/// <summary>
			/// Nothing reaches storage, and pending edits stay in the editor, so reusing the editor
			/// applies them again; Android persists to a file and empties the editor.
			/// </summary>
			public bool Commit ()
			{
				lock (prefs.values) {
					if (clear)
						prefs.values.Clear ();
					foreach (var key in removed)
						prefs.values.Remove (key);
					foreach (var kv in changes)
						prefs.values [kv.Key] = kv.Value;
				}
				return true;
			}

			/// <summary>
			/// Synchronous here; Android writes to disk in the background.
			/// </summary>
			public void Apply () => Commit ();
		}
	}
}
