/*
 * Exposes the Java class com/mitato/mobile/dotnet/EmployeeState to .NET as a peer that has nothing
 * of its own beyond construction. The static member table resolves the Java class once and serves
 * every instance. The threshold properties let the Java.Lang.Object base see where this class
 * stops. Of the two constructors, one wraps a Java reference that already exists and the other
 * creates a new Java instance through the no-argument Java constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeState']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/EmployeeState", DoNotGenerateAcw=true)]
	public class EmployeeState : global::Java.Lang.Object
	{
		/// <summary>
		/// Shared by every instance: it looks up the Java class by its JNI name and caches the
		/// method IDs that the constructor below needs.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/EmployeeState", typeof (EmployeeState));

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

		protected EmployeeState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeState']/constructor[@name='EmployeeState' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EmployeeState () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when a Java object for this peer exists, so creation is
			// skipped rather than replacing it with a second object.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing the runtime type lets a .NET subclass get a Java object of its own type.
			// SetHandle then takes ownership of the returned local reference, and
			// FinishCreateInstance must follow to complete construction.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
