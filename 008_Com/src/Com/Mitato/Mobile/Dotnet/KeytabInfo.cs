/*
 * Exposes a Java object's three string values, CostCodeGuid, Issued and Serial, as .NET
 * properties, and lets Java code call back into .NET overrides of them. Each property accessor
 * calls its Java getter or setter by JNI through the shared _members table, which fixes the Java
 * class name. Each Get...Handler method builds its delegate on first use and caches it in a cb_
 * field; the delegate wraps an n_ callback that finds the managed peer and forwards to the virtual
 * property. Strings cross the boundary as JNI local references: getters take over and free the
 * returned reference, while setters create one and delete it themselves.
 */
using System;
using Android.Runtime;

namespace Com.Mitato.Mobile.Dotnet
{
	/// <summary>
	/// DoNotGenerateAcw=true means no Android callable wrapper is produced for this type, so the
	/// named Java class must already exist at runtime.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/mitato/mobile/dotnet/KeytabInfo", DoNotGenerateAcw=true)]
	public class KeytabInfo : global::Java.Lang.Object {
		// class members

		static global::System.Delegate? cb_getCostCodeGuid;
		/// <summary>
		/// These cb_ delegate fields and cb_getCostCodeGuid start null; each is filled by its
		/// matching Get...Handler method on first call and returned unchanged afterwards, so one
		/// delegate instance stays alive per callback.
		/// </summary>
		static global::System.Delegate? cb_setCostCodeGuid_Ljava_lang_String_;
		static global::System.Delegate? cb_getIssued;
		static global::System.Delegate? cb_setIssued_Ljava_lang_String_;
		static global::System.Delegate? cb_getSerial;
		static global::System.Delegate? cb_setSerial_Ljava_lang_String_;
		/// <summary>
		/// Yields the same JNI class handle as ThresholdClass, read from _members rather than held
		/// in a field.
		/// </summary>
		internal static new nint class_ref {
			get => _members.JniPeerType.PeerReference.Handle;
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Every InstanceMethods call below goes through this one static table, so overriding
			// the property would change how all members are resolved.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override nint ThresholdClass {
			// The base class uses this Java class handle and the managed type below to tell
			// whether a call comes from this exact type or from a subclass.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// constructors
		protected KeytabInfo (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creating from .NET starts with no handle, since the base constructor is passed
		/// IntPtr.Zero with DoNotTransfer.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe KeytabInfo () : base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java handle is already attached, so a second Java instance is
			// not created for the same object.
			if (((global::Java.Lang.Object) this).Handle != global::System.IntPtr.Zero)
				return;
			const string __id = "()V";
			// The runtime type is passed in, so a .NET subclass is matched to its own Java type;
			// SetHandle must run before FinishCreateInstance, which calls the ()V constructor on
			// that handle.
			global::Java.Interop.JniObjectReference native__p0 = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			SetHandle (native__p0.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Returns the cached delegate for getCostCodeGuid; the name must match the third Register
		/// argument on the getter.
		/// </summary>
		static global::System.Delegate GetGetCostCodeGuidHandler ()
		{
			if (cb_getCostCodeGuid is null)
				cb_getCostCodeGuid = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCostCodeGuid));
			return cb_getCostCodeGuid;
		}

		/// <summary>
		/// Called from Java: GetObject with DoNotTransfer finds the managed peer without taking
		/// over the caller's reference, then the virtual property is read so a .NET override is
		/// used, and the result goes back as a new Java string.
		/// </summary>
		static nint n_GetCostCodeGuid (nint jnienv, nint native__this)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.CostCodeGuid);
		}

		static global::System.Delegate GetSetCostCodeGuid_Ljava_lang_String_Handler ()
		{
			if (cb_setCostCodeGuid_Ljava_lang_String_ is null)
				cb_setCostCodeGuid_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetCostCodeGuid_Ljava_lang_String_));
			return cb_setCostCodeGuid_Ljava_lang_String_;
		}

		/// <summary>
		/// Called from Java with a string argument; DoNotTransfer converts it without deleting the
		/// caller's reference before the value is stored through the virtual setter.
		/// </summary>
		static void n_SetCostCodeGuid_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.CostCodeGuid = p0;
		}

		/// <summary>
		/// Reading calls the Java getter; TransferLocalRef lets GetString release the returned
		/// local reference after copying it into a .NET string.
		/// </summary>
		public virtual unsafe string? CostCodeGuid {
			[global::Android.Runtime.Register ("getCostCodeGuid", "()Ljava/lang/String;", "GetGetCostCodeGuidHandler")]
			get {
				const string __id = "getCostCodeGuid.()Ljava/lang/String;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setCostCodeGuid", "(Ljava/lang/String;)V", "GetSetCostCodeGuid_Ljava_lang_String_Handler")]
			set {
				const string __id = "setCostCodeGuid.(Ljava/lang/String;)V";
				// The local reference made here is the call's single argument; the finally block
				// deletes it even when the Java call throws, so references do not build up across
				// repeated sets.
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same lazy caching as GetGetCostCodeGuidHandler, used for getIssued.
		/// </summary>
		static global::System.Delegate GetGetIssuedHandler ()
		{
			if (cb_getIssued is null)
				cb_getIssued = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetIssued));
			return cb_getIssued;
		}

		/// <summary>
		/// Java-side call to getIssued lands here and reads the managed Issued property.
		/// </summary>
		static nint n_GetIssued (nint jnienv, nint native__this)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.Issued);
		}

		static global::System.Delegate GetSetIssued_Ljava_lang_String_Handler ()
		{
			if (cb_setIssued_Ljava_lang_String_ is null)
				cb_setIssued_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetIssued_Ljava_lang_String_));
			return cb_setIssued_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java argument without taking ownership and assigns it to Issued.
		/// </summary>
		static void n_SetIssued_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Issued = p0;
		}

		/// <summary>
		/// Follows the CostCodeGuid pattern: the getter frees the returned reference, and the
		/// setter deletes the reference it creates in finally.
		/// </summary>
		public virtual unsafe string? Issued {
			[global::Android.Runtime.Register ("getIssued", "()Ljava/lang/String;", "GetGetIssuedHandler")]
			get {
				const string __id = "getIssued.()Ljava/lang/String;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setIssued", "(Ljava/lang/String;)V", "GetSetIssued_Ljava_lang_String_Handler")]
			set {
				const string __id = "setIssued.(Ljava/lang/String;)V";
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Lazily builds and caches the delegate for getSerial.
		/// </summary>
		static global::System.Delegate GetGetSerialHandler ()
		{
			if (cb_getSerial is null)
				cb_getSerial = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetSerial));
			return cb_getSerial;
		}

		/// <summary>
		/// Finds the managed peer and returns Serial as a new Java string.
		/// </summary>
		static nint n_GetSerial (nint jnienv, nint native__this)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.NewString (__this.Serial);
		}

		static global::System.Delegate GetSetSerial_Ljava_lang_String_Handler ()
		{
			if (cb_setSerial_Ljava_lang_String_ is null)
				cb_setSerial_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetSerial_Ljava_lang_String_));
			return cb_setSerial_Ljava_lang_String_;
		}

		/// <summary>
		/// Stores the converted Java argument into the virtual Serial setter.
		/// </summary>
		static void n_SetSerial_Ljava_lang_String_ (nint jnienv, nint native__this, nint native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.KeytabInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KeytabInfo> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Serial = p0;
		}

		/// <summary>
		/// Same JNI ownership rules as the other two properties: TransferLocalRef on read, and an
		/// explicit DeleteLocalRef on write.
		/// </summary>
		public virtual unsafe string? Serial {
			[global::Android.Runtime.Register ("getSerial", "()Ljava/lang/String;", "GetGetSerialHandler")]
			get {
				const string __id = "getSerial.()Ljava/lang/String;";

				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			[global::Android.Runtime.Register ("setSerial", "(Ljava/lang/String;)V", "GetSetSerial_Ljava_lang_String_Handler")]
			set {
				const string __id = "setSerial.(Ljava/lang/String;)V";
				IntPtr native_value = global::Android.Runtime.JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new global::Java.Interop.JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Built once when the type is initialized; pairs the Java class name with this managed
		/// type, and every property call, the constructor and class_ref depend on it.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/KeytabInfo", typeof (KeytabInfo));
	}
}
