/*
 * Gives C# a handle on the Java activity class, which derives from the AndroidX FragmentActivity.
 * No members of its own are bound, so everything it does is inherited or defined on the Java side.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile']/class[@name='MitatoMobile']"
	[global::Android.Runtime.Register ("com/mitato/mobile/MitatoMobile", DoNotGenerateAcw=true)]
	public class MitatoMobile : global::AndroidX.Fragment.App.FragmentActivity {
		/// <summary>
		/// The JNI class name must match the Java activity exactly. The other members here resolve
		/// the class handle through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/MitatoMobile", typeof (MitatoMobile));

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
			// The base class compares against this class handle to decide whether an instance is
			// exactly this type or a subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile']/class[@name='MitatoMobile']/constructor[@name='MitatoMobile' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public MitatoMobile () {}
	}
}
