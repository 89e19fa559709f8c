/*
 * Lets managed code read and write seven string fields of a Java employee object through JNI,
 * without caching anything on the managed side. Each property passes a
 * "FieldName.Ljava/lang/String;" key to the shared static _members table, which resolves the field
 * on the current Java object. Getters copy the Java string into a new managed string. Setters
 * create a temporary Java String, store it, and delete the temporary local reference in finally.
 * Instances come from the parameterless constructor, which creates the Java object, or from the
 * protected constructor, which wraps an existing handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/EmployeeInfo", DoNotGenerateAcw=true)]
	public class EmployeeInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// One peer table for com/mitato/mobile/dotnet/EmployeeInfo, shared by every instance. It
		/// resolves each field from the key string given by the accessors.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/EmployeeInfo", typeof (EmployeeInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='EmployeeId']"
		[Register ("EmployeeId")]
		public string? EmployeeId {
			get {
				const string __id = "EmployeeId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// With TransferLocalRef, GetString copies the text and releases the local
				// reference from GetObjectValue, so the getter leaves no reference behind.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EmployeeId.Ljava/lang/String;";
				// NewString makes a Java String with a local reference. The field keeps its own
				// hold on the object after SetValue, so the local reference is only needed during
				// the store.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// The finally block deletes the temporary reference even if SetValue throws,
					// so repeated sets do not use up the local reference table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='FirstName']"
		[Register ("FirstName")]
		public string? FirstName {
			get {
				const string __id = "FirstName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "FirstName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='MiddleName']"
		[Register ("MiddleName")]
		public string? MiddleName {
			get {
				const string __id = "MiddleName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "MiddleName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='LastName']"
		[Register ("LastName")]
		public string? LastName {
			get {
				const string __id = "LastName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "LastName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='Suffix']"
		[Register ("Suffix")]
		public string? Suffix {
			get {
				const string __id = "Suffix.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Suffix.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='IdNumber']"
		[Register ("IdNumber")]
		public string? IdNumber {
			get {
				// IdNumber is its own Java field, distinct from EmployeeId, and is read and
				// written through its own key.
				const string __id = "IdNumber.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "IdNumber.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/field[@name='EntryMethod']"
		[Register ("EntryMethod")]
		public string? EntryMethod {
			get {
				// A free string. This class does not limit what values may be stored in it.
				const string __id = "EntryMethod.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EntryMethod.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The raw JNI class handle held by _members, for code in this assembly that needs the
		/// class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Always the same static table, so all instances share one set of field lookups.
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
		/// Used to wrap an existing Java object rather than create one. The transfer value decides
		/// whether this wrapper owns the given reference.
		/// </summary>
		protected EmployeeInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeInfo']/constructor[@name='EmployeeInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EmployeeInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means base construction already attached a Java object, so no
			// second object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Allocates the Java object using the runtime type, so a managed subclass gets its own
			// Java type. The Java ()V constructor has not run yet.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle is bound first so that, when FinishCreateInstance runs the Java
			// constructor, the object already maps back to this wrapper.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
