/*
 * Exposes the Java class's GroupId, Name and Quantity fields to C# as properties. Each accessor
 * reads or writes the Java field directly, using the same per-field JNI lookup as the other
 * field-backed types.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='GroupInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/GroupInfo", DoNotGenerateAcw=true)]
	public class GroupInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Binds this type to the Java class by its JNI name. Field lookups fail at run time, not
		/// at build time, if the Java names or types differ.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/GroupInfo", typeof (GroupInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='GroupInfo']/field[@name='GroupId']"
		[Register ("GroupId")]
		public string? GroupId {
			get {
				const string __id = "GroupId.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The local reference from GetObjectValue is handed to GetString, which frees it.
				// A null field yields null.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "GroupId.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='GroupInfo']/field[@name='Name']"
		[Register ("Name")]
		public string? Name {
			get {
				const string __id = "Name.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Name.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='GroupInfo']/field[@name='Quantity']"
		[Register ("Quantity")]
		public int Quantity {
			get {
				// "I" is the JNI code for int. The value is copied, so a field never set reads as
				// 0, Java's default for an int.
				const string __id = "Quantity.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "Quantity.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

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
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when an existing Java object is wrapped. transfer decides whether the reference is
		/// owned or borrowed.
		/// </summary>
		protected GroupInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='GroupInfo']/constructor[@name='GroupInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe GroupInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creation when a handle already exists, as happens when the Java side created
			// the object.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Creates the Java object through its no-argument constructor. The runtime type is
			// passed so that a subclass is created correctly, and SetHandle binds the new object
			// before FinishCreateInstance completes construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
