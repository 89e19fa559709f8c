/*
 * Binds a Java class with three string fields, Id, Name and Number, as .NET properties that read
 * and write the Java object's fields through JNI without storing anything managed. It has the same
 * structure as LocationDetailsInfo: a static _members table resolves each field by name and
 * descriptor, and the two constructors either create a new Java object or wrap an existing
 * reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationInfo']"
	[global::Android.Runtime.Register("com/mitato/mobile/dotnet/LocationInfo", DoNotGenerateAcw=true)]
	public class LocationInfo : global::Java.Lang.Object
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationInfo']/field[@name='Id']"
		[Register ("Id")]
		public string? Id {
			// Reads the reference and converts it to a .NET string; TransferLocalRef makes
			// GetString release that local reference too.
			get {
				const string __id = "Id.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			// Creates a temporary Java string, stores it in the field, and frees the local
			// reference in finally even if the store throws.
			set {
				const string __id = "Id.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationInfo']/field[@name='Name']"
		[Register ("Name")]
		public string? Name {
			get {
				const string __id = "Name.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Name.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationInfo']/field[@name='Number']"
		[Register ("Number")]
		public string? Number {
			get {
				const string __id = "Number.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Number is a Java String field, so it comes back as text, not a number.
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Number.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Handle of the Java class reference held by _members, the same value that ThresholdClass
		/// gives.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Built once for the type; every field id and the constructor id in this class are
		/// resolved against this Java class path.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/LocationInfo", typeof (LocationInfo));

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this instance takes ownership of
		/// the reference.
		/// </summary>
		protected LocationInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationInfo']/constructor[@name='LocationInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LocationInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already set, so that no second Java object is made.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
		
			// Passing the runtime type lets a managed subclass be created as itself.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be set before FinishCreateInstance, which works on this instance.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);

		}

	}
}
