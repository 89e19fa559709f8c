// Stands in for the JVM behind JNI: a handle table, a property bag per Java object, and a registry that answers static Java methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Java.Interop;

namespace Android.Runtime
{
	public static class JniFake
	{
		/// <summary>A Java object on the fake JVM side: its class and its fields/properties by name.</summary>
		public sealed class JavaPeer
		{
			public string ClassName;
			public IntPtr Handle;
			public readonly Dictionary<string, object> Bag = new Dictionary<string, object> ();
			public IJavaObject Managed;
		}

		static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object> ();
		static readonly Dictionary<string, Func<object[], object>> statics = new Dictionary<string, Func<object[], object>> ();
		static readonly Dictionary<string, Func<JavaPeer, object[], object>> instances = new Dictionary<string, Func<JavaPeer, object[], object>> ();
		static readonly Dictionary<string, object> staticFields = new Dictionary<string, object> ();
		static long next;

		/// <summary>Answers the static method <paramref name="method"/> (name, or name plus signature) of a Java class.</summary>
		public static void OnStatic (string className, string method, Func<object[], object> answer)
		{
			lock (table) statics [className + "/" + method] = answer;
		}

		/// <summary>Answers an instance method or a constructor ("&lt;init&gt;") of a Java class.</summary>
		public static void OnInstance (string className, string method, Func<JavaPeer, object[], object> answer)
		{
			lock (table) instances [className + "/" + method] = answer;
		}

		public static IntPtr Add (object value)
		{
			if (value == null)
				return IntPtr.Zero;
			lock (table) {
				var h = (IntPtr) (++next);
				table [h] = value;
				return h;
			}
		}

		public static IntPtr NewPeer (string className)
		{
			var peer = new JavaPeer { ClassName = className };
			return peer.Handle = Add (peer);
		}

		public static object Get (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (table)
				return table.TryGetValue (handle, out var v) ? v : throw new InvalidOperationException ($"JNI handle 0x{handle:x} is not live");
		}

		/// <summary>Frees a local reference; Java objects themselves stay alive while their peer does.</summary>
		public static void Release (IntPtr handle)
		{
			// Handles of Java objects are kept, so releasing one leaves it usable, unlike JNI's
			// DeleteLocalRef, which ends that local reference.
			lock (table)
				if (table.TryGetValue (handle, out var v) && v is not JavaPeer)
					table.Remove (handle);
		}

		internal static void Bind (IntPtr handle, IJavaObject managed)
		{
			if (handle == IntPtr.Zero)
				return;
			lock (table) {
				if (!table.TryGetValue (handle, out var v) || v is not JavaPeer p)
					table [handle] = p = new JavaPeer { ClassName = "java/lang/Object", Handle = handle };
				p.Managed = managed;
			}
		}

		public static JavaPeer PeerOf (IJavaPeerable self) => (JavaPeer) Get (self.Handle);

		internal static T GetPeer<T> (IntPtr handle) where T : class, IJavaObject
		{
			var v = Get (handle);
			if (v == null)
				return null;
			if (v is JavaPeer p) {
				if (p.Managed == null)
					Activator.CreateInstance (typeof (T), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
						null, new object [] { handle, JniHandleOwnership.DoNotTransfer }, null);
				return (T) p.Managed;
			}
			return (T) v;
		}

		/// <summary>The managed view of what a handle refers to (string, peer, list, ...).</summary>
		public static object ToManaged (IntPtr handle)
		{
			var v = Get (handle);
			return v is JavaPeer p ? (object) p.Managed ?? p : v;
		}

		/// <summary>A new local reference for a managed value, as Java would hand it back.</summary>
		public static IntPtr ToHandle (object value) => value switch {
			null => IntPtr.Zero,
			IJavaObject o => o.Handle,
			JavaPeer p => p.Handle,
			string s => Add (s),
			Array a => Add (a.Clone ()),
			IEnumerable e => Add (new ArrayList (e.Cast<object> ().ToList ())),
			_ => Add (value),
		};

		internal static unsafe object [] Arguments (string id, JniArgumentValue* args)
		{
			var types = ParameterTypes (id);
			var result = new object [types.Count];
			for (int i = 0; i < types.Count; i++) {
				var a = args [i];
				result [i] = types [i] switch {
					'Z' => a.Bool,
					'I' or 'S' or 'B' or 'C' => a.Int32,
					'J' => a.Int64,
					'D' => a.Double,
					'F' => (float) a.Double,
					_ => ToManaged (a.Handle),
				};
			}
			return result;
		}

		/// <summary>JNI signature "name.(Ljava/lang/String;IZ)V" to the list of parameter kinds ('L' for references).</summary>
		static List<char> ParameterTypes (string id)
		{
			var list = new List<char> ();
			int i = id.IndexOf ('(');
			if (i < 0)
				return list;
			for (i++; id [i] != ')'; i++) {
				char c = id [i];
				if (c == '[') {
					while (id [i] == '[') i++;
					c = 'L';
					if (id [i] == 'L') i = id.IndexOf (';', i);
				} else if (c == 'L')
					i = id.IndexOf (';', i);
				list.Add (c);
			}
			return list;
		}

		static string Name (string id) { int d = id.IndexOf ('.'); return d < 0 ? id : id.Substring (0, d); }

		internal static object InvokeStatic (string className, string id, object [] args)
		{
			Func<object[], object> f;
			lock (table)
				if (!statics.TryGetValue (className + "/" + id, out f) && !statics.TryGetValue (className + "/" + Name (id), out f))
					throw new NotSupportedException ($"No answer registered for static Java method {className}.{id}");
			return f (args);
		}

		internal static object InvokeInstance (string className, string id, IJavaPeerable self, object [] args)
		{
			var peer = PeerOf (self);
			Func<JavaPeer, object[], object> f;
			lock (table)
				if (instances.TryGetValue (className + "/" + id, out f) || instances.TryGetValue (className + "/" + Name (id), out f))
					return f (peer, args);
			var name = Name (id);
			if (name == "<init>")
				return null;
			string key = name.StartsWith ("get") || name.StartsWith ("set") ? name.Substring (3) : name.StartsWith ("is") ? name.Substring (2) : null;
			if (key == null)
				throw new NotSupportedException ($"No answer registered for Java method {className}.{id}");
			if (name.StartsWith ("set")) {
				peer.Bag [key] = args [0];
				return null;
			}
			return peer.Bag.TryGetValue (key, out var v) ? v : null;
		}

		internal static object GetField (IJavaPeerable self, string id) => PeerOf (self).Bag.TryGetValue (Name (id), out var v) ? v : null;
		internal static void SetField (IJavaPeerable self, string id, object value) => PeerOf (self).Bag [Name (id)] = value;

		internal static object GetStaticField (string className, string id)
		{
			lock (table) return staticFields.TryGetValue (className + "/" + Name (id), out var v) ? v : null;
		}

		internal static void SetStaticField (string className, string id, object value)
		{
			lock (table) staticFields [className + "/" + Name (id)] = value;
		}
	}
}
