/*
 * Exposes one static Java method that takes an Android Context and returns an Intent. The managed
 * call packs the context's handle into a one-slot JNI argument array and invokes the method
 * through the shared _members table. It then wraps the returned reference as an Intent. Instances
 * are only made by wrapping an existing Java handle through the protected constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNNavigationService']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/DNNavigationService", DoNotGenerateAcw=true)]
	public class DNNavigationService : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/DNNavigationService", typeof (DNNavigationService));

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

		protected DNNavigationService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNNavigationService']/method[@name='ModalIntentForDeviceSize' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("ModalIntentForDeviceSize", "(Landroid/content/Context;)Landroid/content/Intent;", "")]
		public static unsafe global::Android.Content.Intent? ModalIntentForDeviceSize (global::Android.Content.Context? p0)
		{
			const string __id = "ModalIntentForDeviceSize.(Landroid/content/Context;)Landroid/content/Intent;";
			try {
				// The array has one slot because the JNI signature (Landroid/content/Context;)
				// declares exactly one parameter. A null context is sent as IntPtr.Zero, which
				// Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the new Intent wrapper ownership of the returned local
				// reference, so nothing is deleted here.
				return global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the managed context wrapper reachable until the Java call has returned, so
				// its handle cannot be released by collection partway through.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
