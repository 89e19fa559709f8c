// Stands in for Android.Runtime's JNI helpers (JNIEnv, JavaList<T>, JNINativeWrapper, attributes) over the fake handle table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		public static IntPtr NewString (string text) => JniFake.Add (text);

		public static string GetString (IntPtr handle, JniHandleOwnership transfer)
		{
			var s = (string) JniFake.Get (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JniFake.Release (handle);
			return s;
		}

		public static void DeleteLocalRef (IntPtr handle) => JniFake.Release (handle);

		public static IntPtr ToLocalJniHandle (IJavaObject value) => value?.Handle ?? IntPtr.Zero;

		public static IntPtr NewArray<T> (T [] array) => array == null ? IntPtr.Zero : JniFake.Add ((T []) array.Clone ());

		public static Array GetArray (IntPtr handle, JniHandleOwnership transfer, Type elementType)
		{
			var items = (JniFake.Get (handle) as IEnumerable)?.Cast<object> ().ToArray ();
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JniFake.Release (handle);
			if (items == null)
				return null;
			var copy = Array.CreateInstance (elementType, items.Length);
			Array.Copy (items, copy, items.Length);
			return copy;
		}
	}

	/// <summary>
	/// A plain managed list here; Xamarin's JavaList&lt;T&gt; is a Java object whose items live in
	/// a Java ArrayList.
	/// </summary>
	public class JavaList<T> : List<T>
	{
		public JavaList () { }
		public JavaList (IEnumerable<T> items) : base (items) { }

		public static JavaList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer)
		{
			if (!(JniFake.Get (handle) is IEnumerable items))
				return null;
			var list = new JavaList<T> ();
			foreach (var item in items)
				list.Add ((T) (item is JniFake.JavaPeer p ? p.Managed : item));
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JniFake.Release (handle);
			return list;
		}

		public static IntPtr ToLocalJniHandle (IList<T> items) => items == null ? IntPtr.Zero : JniFake.Add (new ArrayList ((ICollection) new List<T> (items)));
	}

	public static class JNINativeWrapper
	{
		/// <summary>
		/// Returns the delegate unchanged; Xamarin's version wraps it so that managed exceptions
		/// are passed on to the Java side.
		/// </summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) : this (name) { Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public class XAPeerMembers : Java.Interop.JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
	}
}
