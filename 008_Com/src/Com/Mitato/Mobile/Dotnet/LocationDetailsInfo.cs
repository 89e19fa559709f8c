/*
 * Exposes the fields of a Java class to .NET as properties that read and write the Java object's
 * fields directly through JNI, so none of these values are held on the managed side. Every
 * accessor goes through the static _members table, which resolves each field from its name plus a
 * JNI type descriptor. String fields are converted to and from Java strings, the two coordinates
 * are boxed Java Double objects, and IsActive is a primitive boolean. Instances come either from
 * the public constructor, which creates a fresh Java object, or from the protected one, which
 * wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']"
	[global::Android.Runtime.Register("com/mitato/mobile/dotnet/LocationDetailsInfo", DoNotGenerateAcw=true)]
	public class LocationDetailsInfo : global::Java.Lang.Object
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Address1']"
		[Register ("Address1")]
		public string? Address1 {
			// Reads the field as an object reference, and GetString converts the Java string to a
			// .NET string; because of TransferLocalRef it also takes over the local reference that
			// the read returned and releases it, so repeated reads do not pile up references.
			get {
				// The id is the Java field name, a dot, and its JNI type descriptor; for a String
				// field that is Ljava/lang/String;, and it must match the Java declaration exactly
				// or the field cannot be resolved.
				const string __id = "Address1.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			// Writes by creating a new Java string from value, storing that reference in the
			// field, and then deleting the local reference.
			set {
				const string __id = "Address1.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Runs even when SetValue throws; the Java object keeps its own reference in
					// the field, so the local one is needed only for the call and would otherwise
					// stay in the thread's limited local reference table.
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Address2']"
		[Register ("Address2")]
		public string? Address2 {
			// Same read path as Address1, against the Address2 field.
			get {
				const string __id = "Address2.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			// Same write path as Address1: a temporary Java string whose local reference is
			// released in finally.
			set {
				const string __id = "Address2.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='City']"
		[Register ("City")]
		public string? City {
			get {
				const string __id = "City.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "City.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='ContactName']"
		[Register ("ContactName")]
		public string? ContactName {
			// Same conversion and reference release as Address1, applied to the ContactName field.
			get {
				const string __id = "ContactName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "ContactName.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Email']"
		[Register ("Email")]
		public string? Email {
			get {
				const string __id = "Email.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Email.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='HomePhone']"
		[Register ("HomePhone")]
		public string? HomePhone {
			get {
				const string __id = "HomePhone.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "HomePhone.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Id']"
		[Register ("Id")]
		public string? Id {
			// Reads the Java field named Id through the same string path as the other text fields.
			get {
				const string __id = "Id.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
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

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='IsActive']"
		[Register ("IsActive")]
		public bool IsActive {
			get {
				// Z is the JNI descriptor for a primitive boolean, so the value comes back
				// directly as a bool and there is no reference to release.
				const string __id = "IsActive.Z";
				var __v = _members.InstanceFields.GetBooleanValue (__id, this);
				return __v;
			}
			set {
				const string __id = "IsActive.Z";
				// A boolean is passed by value, so unlike the string setters there is no local
				// reference to create or delete.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Latitude']"
		[Register ("Latitude")]
		public global::Java.Lang.Double? Latitude {
			// The field holds a boxed java.lang.Double rather than a primitive double, so it is
			// read as an object reference.
			get {
				const string __id = "Latitude.Ljava/lang/Double;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Wraps the reference in a managed Java.Lang.Double that takes over the local
				// reference, instead of converting it to a .NET number.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Latitude.Ljava/lang/Double;";
				// ToLocalJniHandle gives a new local reference to the Java object behind value,
				// which the finally block deletes once the field has been set, as in the string
				// setters.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Longitude']"
		[Register ("Longitude")]
		public global::Java.Lang.Double? Longitude {
			// Same boxed-Double read as Latitude, against the Longitude field.
			get {
				const string __id = "Longitude.Ljava/lang/Double;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Longitude.Ljava/lang/Double;";
				// Same pattern as the Latitude setter: a local reference made for the call and
				// deleted afterwards.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='MobilePhone']"
		[Register ("MobilePhone")]
		public string? MobilePhone {
			get {
				const string __id = "MobilePhone.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "MobilePhone.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Name']"
		[Register ("Name")]
		public string? Name {
			// Reads the Name field through the shared string path.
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

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Notes']"
		[Register ("Notes")]
		public string? Notes {
			get {
				const string __id = "Notes.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Notes.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Number']"
		[Register ("Number")]
		public string? Number {
			// The Number field is a Java String here, so it returns text, not a numeric type.
			get {
				const string __id = "Number.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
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

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='State']"
		[Register ("State")]
		public string? State {
			get {
				const string __id = "State.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "State.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/field[@name='Zip']"
		[Register ("Zip")]
		public string? Zip {
			// Reads the Zip field as text through the same path as the other string fields.
			get {
				const string __id = "Zip.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return Android.Runtime.JNIEnv.GetString (__v.Handle, Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Zip.Ljava/lang/String;";
				IntPtr native_value = Android.Runtime.JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Returns the handle of the Java class reference held by _members; it is the same handle
		/// that ThresholdClass returns.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Exposes the same static table the properties use; the attributes hide it from the
		/// debugger and from editor member lists.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, tells the Java.Lang.Object base which Java class and which
		/// managed type this binding level stands for.
		/// </summary>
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
		/// Created once per type; the Java class path and typeof must name the same class, since
		/// every field id and the constructor id are resolved against it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/LocationDetailsInfo", typeof (LocationDetailsInfo));

		/// <summary>
		/// Wraps an existing Java object instead of creating one; transfer decides whether this
		/// instance takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected LocationDetailsInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='LocationDetailsInfo']/constructor[@name='LocationDetailsInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LocationDetailsInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java object is already attached when the body runs, the constructor returns so
			// that a second Java object is not created.
			if (Handle != IntPtr.Zero)
				return;

			// ()V is the JNI signature of a Java constructor that takes no arguments.
			const string __id = "()V";
		
			// The runtime type is passed rather than LocationDetailsInfo, so a managed subclass is
			// created as that subclass.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Takes over the returned local reference as this instance's handle; this must come
			// before FinishCreateInstance, which is given this and needs the handle in place.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);

		}

	}
}
