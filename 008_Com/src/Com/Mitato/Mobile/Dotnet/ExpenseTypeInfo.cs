/*
 * Mirrors the Java class com/mitato/mobile/dotnet/ExpenseTypeInfo, with two string fields: Id and
 * Name. Each property reads or writes the Java field directly through JNI, so the Java object
 * holds the only copy. The static member table resolves the class once and caches the field IDs.
 * Construction follows the same wrap-or-create pattern as the other classes in this namespace.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseTypeInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/ExpenseTypeInfo", DoNotGenerateAcw=true)]
	public class ExpenseTypeInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Resolves the Java class by JNI name and caches the two field IDs for every instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/ExpenseTypeInfo", typeof (ExpenseTypeInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseTypeInfo']/field[@name='Id']"
		[Register ("Id")]
		public string? Id {
			get {
				// The JNI field name and signature must match the Java field exactly, or the
				// lookup fails at run time.
				const string __id = "Id.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Converts the Java string and frees its local reference. A null field yields
				// null.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Id.Ljava/lang/String;";
				// A null value writes a null field. Any other value becomes a new Java string held
				// by a local reference.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Freed in finally so that a failing SetValue still releases the local
					// reference.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseTypeInfo']/field[@name='Name']"
		[Register ("Name")]
		public string? Name {
			get {
				const string __id = "Name.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Every read is a fresh JNI call and a fresh .NET string, so cache the value
				// locally in tight loops.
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

		/// <summary>
		/// The raw JNI class handle for this assembly, owned by the member table.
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
			// Along with ThresholdType, this tells the Java.Lang.Object base that this class is
			// the boundary when a .NET subclass is the runtime type.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. Transfer decides ownership of the given reference.
		/// </summary>
		protected ExpenseTypeInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='ExpenseTypeInfo']/constructor[@name='ExpenseTypeInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe ExpenseTypeInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a handle is already set, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// The runtime type picks the Java type to create. SetHandle takes over the local
			// reference, and FinishCreateInstance completes construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
