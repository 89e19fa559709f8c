/*
 * Lets managed code read and write the fields of a Java object holding an int Kind and two
 * nullable java.lang.Double coordinates, Latitude and Longitude, over JNI. Every accessor passes a
 * "name.signature" key to the shared static _members table, which resolves the Java field by that
 * key. Object-valued setters make a temporary local reference and delete it afterwards. A new
 * instance comes from the parameterless constructor, which builds the Java object and then binds
 * this wrapper to it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='CrumbInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/CrumbInfo", DoNotGenerateAcw=true)]
	public class CrumbInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// One peer table shared by every instance. In a key such as "Kind.I", the text before the
		/// dot is the Java field name and "I" is the JNI descriptor for int.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/CrumbInfo", typeof (CrumbInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='CrumbInfo']/field[@name='Kind']"
		[Register ("Kind")]
		public int Kind {
			get {
				const string __id = "Kind.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "Kind.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='CrumbInfo']/field[@name='Latitude']"
		[Register ("Latitude")]
		public global::Java.Lang.Double? Latitude {
			get {
				const string __id = "Latitude.Ljava/lang/Double;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// TransferLocalRef hands the local reference from GetObjectValue to the returned
				// wrapper, so this getter does not delete it. The result is a java.lang.Double
				// wrapper, not a C# double.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Latitude.Ljava/lang/Double;";
				// The Double gets its own local reference so it can be stored in the field. The
				// finally block deletes only that temporary reference, even when SetValue throws.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='CrumbInfo']/field[@name='Longitude']"
		[Register ("Longitude")]
		public global::Java.Lang.Double? Longitude {
			get {
				const string __id = "Longitude.Ljava/lang/Double;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Longitude.Ljava/lang/Double;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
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

		protected CrumbInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='CrumbInfo']/constructor[@name='CrumbInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe CrumbInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already set here means the base constructor attached a Java object, and
			// creating another would leave two, so construction stops.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passing the runtime type lets a managed subclass be created as its own Java type. At
			// this point the object is only allocated.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be bound before FinishCreateInstance runs the Java ()V constructor,
			// so the new Java object already maps to this wrapper during that call.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
