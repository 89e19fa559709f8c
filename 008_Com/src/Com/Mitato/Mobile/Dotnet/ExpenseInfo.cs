/*
 * Mirrors the Java class com/mitato/mobile/dotnet/ExpenseInfo, which holds ten string fields and
 * one boolean, Sent. Every property reads or writes the matching Java field directly through JNI,
 * with no copy kept in .NET, so changes made on either side show on the other. Amount and Date are
 * stored as text, so this class neither parses nor checks them. The static member table resolves
 * the class and caches each field ID. Construction either wraps an existing Java object or creates
 * one through the no-argument Java constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/ExpenseInfo", DoNotGenerateAcw=true)]
	public class ExpenseInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Resolves the Java class by JNI name and caches all eleven field IDs below, shared by
		/// every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/ExpenseInfo", typeof (ExpenseInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='Guid']"
		[Register ("Guid")]
		public string? Guid {
			get {
				// The field name followed by the JNI string signature. The Guid property returns a
				// string, not System.Guid, so no format is enforced.
				const string __id = "Guid.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// With TransferLocalRef, GetString frees the local reference after converting it.
				// A null Java field returns null.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Guid.Ljava/lang/String;";
				// For a null value no Java string is made and the field is set to null. Otherwise
				// a local reference to a new Java string is created.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Released in finally, so a failing SetValue still frees the local reference.
					// Loops that set many fields would otherwise exhaust the JNI local reference
					// table.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='Amount']"
		[Register ("Amount")]
		public string? Amount {
			get {
				// Amount is read back exactly as stored, for example "12.50" stays text; any
				// arithmetic needs parsing by the caller.
				const string __id = "Amount.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Amount.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='Comments']"
		[Register ("Comments")]
		public string? Comments {
			get {
				// Free text. An empty string and null stay distinct across JNI, since only null
				// skips creating a Java string.
				const string __id = "Comments.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Comments.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='Date']"
		[Register ("Date")]
		public string? Date {
			get {
				// Date is a plain string, so no calendar or time-zone conversion happens in either
				// direction.
				const string __id = "Date.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Date.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='EmployeeId']"
		[Register ("EmployeeId")]
		public string? EmployeeId {
			get {
				// EmployeeId and EmployeeName are independent fields; setting one never updates
				// the other.
				const string __id = "EmployeeId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EmployeeId.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='EmployeeName']"
		[Register ("EmployeeName")]
		public string? EmployeeName {
			get {
				const string __id = "EmployeeName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EmployeeName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='LocationId']"
		[Register ("LocationId")]
		public string? LocationId {
			get {
				// LocationId and LocationName, like TypeId and TypeName below, are separate Java
				// fields that callers must keep consistent themselves.
				const string __id = "LocationId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "LocationId.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='LocationName']"
		[Register ("LocationName")]
		public string? LocationName {
			get {
				const string __id = "LocationName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "LocationName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='TypeId']"
		[Register ("TypeId")]
		public string? TypeId {
			get {
				// Same string round trip as the other fields: one JNI read per get, and one new
				// Java string plus its released local reference per set.
				const string __id = "TypeId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "TypeId.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='TypeName']"
		[Register ("TypeName")]
		public string? TypeName {
			get {
				const string __id = "TypeName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "TypeName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/field[@name='Sent']"
		[Register ("Sent")]
		public bool Sent {
			get {
				// Z marks a Java boolean field. It is accessed as a primitive, so no reference
				// needs creating or freeing.
				const string __id = "Sent.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				// The value is written straight to the Java field, so Java code reading Sent sees
				// the change at once.
				const string __id = "Sent.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		/// <summary>
		/// The raw class handle for other code in this assembly. The member table owns it, so it
		/// must not be deleted.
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
			// ThresholdClass and ThresholdType let the Java.Lang.Object base tell whether the
			// runtime type is this class or a .NET subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists. Transfer says whether this peer takes over the
		/// reference.
		/// </summary>
		protected ExpenseInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseInfo']/constructor[@name='ExpenseInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ExpenseInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A set handle means the Java object already exists, so creating another is skipped.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Using the runtime type lets a .NET subclass get its own Java type. SetHandle takes
			// over the local reference, and FinishCreateInstance completes construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
