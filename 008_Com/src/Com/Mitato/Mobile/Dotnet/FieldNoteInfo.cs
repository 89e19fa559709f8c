/*
 * Exposes a Java object's instance fields to C# as properties. Every accessor goes through the
 * shared _members table: it names the field by its name and JNI type signature, reads or writes
 * the value, and converts between the Java and managed forms. Object-valued fields move as JNI
 * local references. A getter hands its reference to the conversion, and a setter releases its
 * reference once the field holds the value. An instance is either created here through the Java
 * no-argument constructor or wraps an existing Java object through the protected constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/FieldNoteInfo", DoNotGenerateAcw=true)]
	public class FieldNoteInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Binds this type to the Java class by its JNI name. Fields are resolved at run time by
		/// name and signature, so a renamed or retyped Java field shows up only when its property
		/// is first used, not at build time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/FieldNoteInfo", typeof (FieldNoteInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='Id']"
		[Register ("Id")]
		public string? Id {
			// GetObjectValue returns a local reference to the field's String. GetString with
			// TransferLocalRef converts it and takes ownership, so the reference is freed here. A
			// null Java field comes back as null.
			get {
				const string __id = "Id.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Id.Ljava/lang/String;";
				// A null value yields a zero handle, which stores Java null and clears the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The field now holds the string on the Java side, so the temporary local
					// reference is deleted. Without this, every set would leave one entry behind
					// in the thread's local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='CreatedDateTime']"
		[Register ("CreatedDateTime")]
		public string? CreatedDateTime {
			// The date is kept as plain text. Nothing here parses it or checks its format, so any
			// string is accepted.
			get {
				const string __id = "CreatedDateTime.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "CreatedDateTime.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='EntityId']"
		[Register ("EntityId")]
		public string? EntityId {
			get {
				const string __id = "EntityId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EntityId.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='EntityName']"
		[Register ("EntityName")]
		public string? EntityName {
			get {
				const string __id = "EntityName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EntityName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='Kind']"
		[Register ("Kind")]
		public global::Java.Lang.Integer? Kind {
			get {
				// The field is a boxed java.lang.Integer rather than an int, so it can hold null,
				// and a null field reads back as null. For example, a field holding 3 reads as an
				// Integer whose value is 3.
				const string __id = "Kind.Ljava/lang/Integer;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Kind.Ljava/lang/Integer;";
				// ToLocalJniHandle makes a new local reference to the Java Integer behind value.
				// It is deleted after the store, the same as the string handles.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='Note']"
		[Register ("Note")]
		public string? Note {
			get {
				const string __id = "Note.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Note.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='PhotoPaths']"
		[Register ("PhotoPaths")]
		public string[]? PhotoPaths {
			get {
				// The leading "[" in the signature marks a String array. GetArray turns the Java
				// array into a managed string[], and a null field gives null.
				const string __id = "PhotoPaths.[Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return (string[]?) JNIEnv.GetArray (__v.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			}
			set {
				const string __id = "PhotoPaths.[Ljava/lang/String;";
				// NewArray builds a Java String[] from the managed array, and the field is then
				// set to point at it.
				IntPtr native_value = JNIEnv.NewArray (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='RecordingPaths']"
		[Register ("RecordingPaths")]
		public string[]? RecordingPaths {
			get {
				const string __id = "RecordingPaths.[Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return (string[]?) JNIEnv.GetArray (__v.Handle, JniHandleOwnership.TransferLocalRef, typeof (string));
			}
			set {
				const string __id = "RecordingPaths.[Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewArray (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='PhotosBase64']"
		[Register ("PhotosBase64")]
		public global::System.Collections.Generic.IList<string>? PhotosBase64 {
			get {
				// The signature must name java.util.ArrayList, the field's declared type. A
				// signature of java.util.List would not resolve. FromJniHandle presents the Java
				// list as an IList<string>.
				const string __id = "PhotosBase64.Ljava/util/ArrayList;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "PhotosBase64.Ljava/util/ArrayList;";
				// The managed list is turned into a Java list local reference before the store,
				// and that reference is released in the finally block below.
				IntPtr native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='RecordingsBase64']"
		[Register ("RecordingsBase64")]
		public global::System.Collections.Generic.IList<string>? RecordingsBase64 {
			get {
				const string __id = "RecordingsBase64.Ljava/util/ArrayList;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "RecordingsBase64.Ljava/util/ArrayList;";
				IntPtr native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/field[@name='Sent']"
		[Register ("Sent")]
		public bool Sent {
			get {
				// "Z" is the JNI code for boolean. Primitive fields are read and written by value,
				// so there is no reference to create or delete.
				const string __id = "Sent.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "Sent.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// The JNI handle of the Java class, taken from the peer table.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Java.Lang.Object compares against this class and ThresholdType to tell an instance
			// of exactly this type from a managed subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer says whether this wrapper takes over the given
		/// reference or only borrows it.
		/// </summary>
		protected FieldNoteInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='FieldNoteInfo']/constructor[@name='FieldNoteInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe FieldNoteInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already present when the object was created from the Java side. In that
			// case no second Java object may be made.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing the runtime type lets a managed subclass create its object through the same
			// path. The handle is bound between the start and finish calls, so the peer is
			// registered before the no-argument Java constructor completes.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
