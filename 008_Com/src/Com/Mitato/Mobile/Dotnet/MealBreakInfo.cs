/*
 * Exposes a Java object's meal-break settings as managed properties, with the values held on the
 * Java side. Each property getter or setter calls the matching Java accessor through JNI, using
 * the shared _members table. Calls also run the other way: for each accessor there is a cached
 * delegate field and a handler method, named by string in the Register attribute, that wraps an n_
 * callback. When the Java side dispatches into managed code, that callback resolves the managed
 * peer and reads or assigns the virtual property. String and list values cross the boundary as JNI
 * local references, which the setters free after the call. The parameterless constructor creates
 * the Java instance; the protected one wraps an existing reference.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/MealBreakInfo", DoNotGenerateAcw=true)]
	public class MealBreakInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Cache for the callback delegate used when Java calls getClockInEarlyBehavior on a
		/// managed peer. It stays null until the handler method first runs, then the same delegate
		/// is returned on every later request.
		/// </summary>
		static Delegate? cb_getClockInEarlyBehavior;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on the ClockInEarlyBehavior getter names this method by the
		/// string "GetGetClockInEarlyBehaviorHandler", so renaming it without updating that string
		/// breaks the link between the Java method and its managed callback.
		/// </summary>
		static Delegate GetGetClockInEarlyBehaviorHandler ()
		{
			if (cb_getClockInEarlyBehavior == null)
				cb_getClockInEarlyBehavior = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetClockInEarlyBehavior);
			return cb_getClockInEarlyBehavior;
		}

		/// <summary>
		/// Runs when Java invokes the getter on a managed peer. The peer is looked up from
		/// native__this with DoNotTransfer because that JNI reference belongs to the calling frame,
		/// not to the peer. The virtual property is read, so an override in a managed subclass is
		/// honoured. The result goes back to Java as a new string reference. The ! only silences
		/// the nullability warning, so an unresolved peer surfaces as a NullReferenceException
		/// here.
		/// </summary>
		static IntPtr n_GetClockInEarlyBehavior (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.ClockInEarlyBehavior);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache for the setter callback delegate. The _Ljava_lang_String_ suffix mirrors the JNI
		/// parameter signature, which keeps the names of overloads with different parameter types
		/// distinct.
		/// </summary>
		static Delegate? cb_setClockInEarlyBehavior_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the delegate on first use. This method is referenced by name from the
		/// Register attribute on the ClockInEarlyBehavior setter.
		/// </summary>
		static Delegate GetSetClockInEarlyBehavior_Ljava_lang_String_Handler ()
		{
			if (cb_setClockInEarlyBehavior_Ljava_lang_String_ == null)
				cb_setClockInEarlyBehavior_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClockInEarlyBehavior_Ljava_lang_String_);
			return cb_setClockInEarlyBehavior_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point for Java calling setClockInEarlyBehavior on a managed peer. It resolves the
		/// peer and converts the Java string argument, then assigns it through the virtual property
		/// so that subclass overrides run.
		/// </summary>
		static void n_SetClockInEarlyBehavior_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer is used because the argument reference is owned by the JNI call;
			// taking ownership here would release a reference the caller still holds.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ClockInEarlyBehavior = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each read or write is a round trip to Java, and nothing is cached on the managed side. A
		/// value set and then read back is whatever the Java getter returns at that moment.
		/// </summary>
		public virtual unsafe string ClockInEarlyBehavior {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getClockInEarlyBehavior' and count(parameter)=0]"
			[Register ("getClockInEarlyBehavior", "()Ljava/lang/String;", "GetGetClockInEarlyBehaviorHandler")]
			get {
				// InvokeVirtualObjectMethod returns a fresh local reference. TransferLocalRef
				// hands it to GetString, which converts it and releases it, so no reference is
				// left behind. The ! asserts non-null for the compiler only; a null Java string is
				// not checked here.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getClockInEarlyBehavior.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setClockInEarlyBehavior' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setClockInEarlyBehavior", "(Ljava/lang/String;)V", "GetSetClockInEarlyBehavior_Ljava_lang_String_Handler")]
			set {
				// NewString allocates a JNI local reference that must be deleted. The try/finally
				// below releases it even when the Java setter throws, so repeated sets do not use
				// up the local reference table.
				var native_value = JNIEnv.NewString (value);
				try {
					// One-slot argument buffer on the stack, matching the single parameter in the
					// "(Ljava/lang/String;)V" signature. It is only valid for the duration of this
					// call.
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					// The "name.signature" string is how _members looks up the Java method. It
					// must match the Java declaration exactly, or the lookup fails when the setter
					// is first used.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setClockInEarlyBehavior.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getClockInEarlyMessage callback. It follows the same lazy
		/// create-once pattern as the other accessors.
		/// </summary>
		static Delegate? cb_getClockInEarlyMessage;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the ClockInEarlyMessage getter.
		/// </summary>
		static Delegate GetGetClockInEarlyMessageHandler ()
		{
			if (cb_getClockInEarlyMessage == null)
				cb_getClockInEarlyMessage = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetClockInEarlyMessage);
			return cb_getClockInEarlyMessage;
		}

		/// <summary>
		/// Reads the managed property on the resolved peer and returns it to Java as a new string
		/// reference.
		/// </summary>
		static IntPtr n_GetClockInEarlyMessage (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.ClockInEarlyMessage);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setClockInEarlyMessage callback.
		/// </summary>
		static Delegate? cb_setClockInEarlyMessage_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the setter callback delegate, which is referenced by name from the
		/// setter's Register attribute.
		/// </summary>
		static Delegate GetSetClockInEarlyMessage_Ljava_lang_String_Handler ()
		{
			if (cb_setClockInEarlyMessage_Ljava_lang_String_ == null)
				cb_setClockInEarlyMessage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetClockInEarlyMessage_Ljava_lang_String_);
			return cb_setClockInEarlyMessage_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java string without taking ownership, then assigns it through the
		/// virtual ClockInEarlyMessage property.
		/// </summary>
		static void n_SetClockInEarlyMessage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ClockInEarlyMessage = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A string property bound to the Java getClockInEarlyMessage and setClockInEarlyMessage
		/// pair. Its marshaling is the same as ClockInEarlyBehavior.
		/// </summary>
		public virtual unsafe string ClockInEarlyMessage {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getClockInEarlyMessage' and count(parameter)=0]"
			[Register ("getClockInEarlyMessage", "()Ljava/lang/String;", "GetGetClockInEarlyMessageHandler")]
			get {
				// The local reference returned by Java is consumed by GetString through
				// TransferLocalRef.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getClockInEarlyMessage.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setClockInEarlyMessage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setClockInEarlyMessage", "(Ljava/lang/String;)V", "GetSetClockInEarlyMessage_Ljava_lang_String_Handler")]
			set {
				// The Java string made here is deleted in the finally block once the setter call
				// returns or throws.
				var native_value = JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					// Invokes the Java setter with the single string argument placed in slot 0.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setClockInEarlyMessage.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the int getter callback. The _JniMarshal_PP_I signature returns the
		/// int directly, with no reference handling.
		/// </summary>
		static Delegate? cb_getMealBreakDuration;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the MealBreakDuration getter.
		/// </summary>
		static Delegate GetGetMealBreakDurationHandler ()
		{
			if (cb_getMealBreakDuration == null)
				cb_getMealBreakDuration = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMealBreakDuration);
			return cb_getMealBreakDuration;
		}

		/// <summary>
		/// Primitive ints cross JNI by value, so this callback returns the managed property with no
		/// conversion or reference to free.
		/// </summary>
		static int n_GetMealBreakDuration (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MealBreakDuration;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the int setter callback. The _I suffix is the JNI type code for int.
		/// </summary>
		static Delegate? cb_setMealBreakDuration_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for the MealBreakDuration setter callback.
		/// </summary>
		static Delegate GetSetMealBreakDuration_IHandler ()
		{
			if (cb_setMealBreakDuration_I == null)
				cb_setMealBreakDuration_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMealBreakDuration_I);
			return cb_setMealBreakDuration_I;
		}

		/// <summary>
		/// The int argument arrives by value and is assigned straight to the virtual property.
		/// </summary>
		static void n_SetMealBreakDuration_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MealBreakDuration = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int property bound to getMealBreakDuration and setMealBreakDuration. No unit or range
		/// is enforced on the managed side; any int is passed through to Java unchanged.
		/// </summary>
		public virtual unsafe int MealBreakDuration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getMealBreakDuration' and count(parameter)=0]"
			[Register ("getMealBreakDuration", "()I", "GetGetMealBreakDurationHandler")]
			get {
				// Calls the Java getter and returns its int. No JNI reference is created, so
				// nothing has to be released.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getMealBreakDuration.()I", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setMealBreakDuration' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMealBreakDuration", "(I)V", "GetSetMealBreakDuration_IHandler")]
			set {
				// Primitive setters need no try/finally because no JNI reference is allocated. For
				// example, setting 30 stores 30 in slot 0 and calls setMealBreakDuration(30).
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setMealBreakDuration.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getMealBreakTimeWorkedMinimum callback.
		/// </summary>
		static Delegate? cb_getMealBreakTimeWorkedMinimum;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the MealBreakTimeWorkedMinimum getter.
		/// </summary>
		static Delegate GetGetMealBreakTimeWorkedMinimumHandler ()
		{
			if (cb_getMealBreakTimeWorkedMinimum == null)
				cb_getMealBreakTimeWorkedMinimum = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMealBreakTimeWorkedMinimum);
			return cb_getMealBreakTimeWorkedMinimum;
		}

		/// <summary>
		/// Returns the managed property value of the resolved peer to Java as a plain int.
		/// </summary>
		static int n_GetMealBreakTimeWorkedMinimum (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.MealBreakTimeWorkedMinimum;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setMealBreakTimeWorkedMinimum callback.
		/// </summary>
		static Delegate? cb_setMealBreakTimeWorkedMinimum_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate used when Java calls the setter on a managed peer.
		/// </summary>
		static Delegate GetSetMealBreakTimeWorkedMinimum_IHandler ()
		{
			if (cb_setMealBreakTimeWorkedMinimum_I == null)
				cb_setMealBreakTimeWorkedMinimum_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMealBreakTimeWorkedMinimum_I);
			return cb_setMealBreakTimeWorkedMinimum_I;
		}

		/// <summary>
		/// Assigns the int received from Java through the virtual property.
		/// </summary>
		static void n_SetMealBreakTimeWorkedMinimum_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.MealBreakTimeWorkedMinimum = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int property whose value lives in the Java object. Reads and writes each make one JNI
		/// call.
		/// </summary>
		public virtual unsafe int MealBreakTimeWorkedMinimum {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getMealBreakTimeWorkedMinimum' and count(parameter)=0]"
			[Register ("getMealBreakTimeWorkedMinimum", "()I", "GetGetMealBreakTimeWorkedMinimumHandler")]
			get {
				// Returns the result of the Java getter directly, with nothing cached.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getMealBreakTimeWorkedMinimum.()I", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setMealBreakTimeWorkedMinimum' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setMealBreakTimeWorkedMinimum", "(I)V", "GetSetMealBreakTimeWorkedMinimum_IHandler")]
			set {
				// Places the int in the single argument slot and calls the Java setter with
				// signature (I)V.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setMealBreakTimeWorkedMinimum.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the boolean getter callback. Z is the JNI type code for boolean.
		/// </summary>
		static Delegate? cb_getNotifyBeforeBreak;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the NotifyBeforeBreak getter.
		/// </summary>
		static Delegate GetGetNotifyBeforeBreakHandler ()
		{
			if (cb_getNotifyBeforeBreak == null)
				cb_getNotifyBeforeBreak = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetNotifyBeforeBreak);
			return cb_getNotifyBeforeBreak;
		}

		/// <summary>
		/// Returns the managed bool of the resolved peer to Java. Booleans cross JNI by value.
		/// </summary>
		static bool n_GetNotifyBeforeBreak (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NotifyBeforeBreak;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setNotifyBeforeBreak callback.
		/// </summary>
		static Delegate? cb_setNotifyBeforeBreak_Z;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the boolean setter callback delegate.
		/// </summary>
		static Delegate GetSetNotifyBeforeBreak_ZHandler ()
		{
			if (cb_setNotifyBeforeBreak_Z == null)
				cb_setNotifyBeforeBreak_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNotifyBeforeBreak_Z);
			return cb_setNotifyBeforeBreak_Z;
		}

		/// <summary>
		/// Assigns the bool received from Java through the virtual property.
		/// </summary>
		static void n_SetNotifyBeforeBreak_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyBeforeBreak = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A boolean property bound to getNotifyBeforeBreak and setNotifyBeforeBreak on the Java
		/// side.
		/// </summary>
		public virtual unsafe bool NotifyBeforeBreak {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getNotifyBeforeBreak' and count(parameter)=0]"
			[Register ("getNotifyBeforeBreak", "()Z", "GetGetNotifyBeforeBreakHandler")]
			get {
				// Calls the Java getter and returns its boolean directly.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("getNotifyBeforeBreak.()Z", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setNotifyBeforeBreak' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setNotifyBeforeBreak", "(Z)V", "GetSetNotifyBeforeBreak_ZHandler")]
			set {
				// For example, assigning true puts true in slot 0 and calls
				// setNotifyBeforeBreak(true). No reference cleanup is needed.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNotifyBeforeBreak.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getNotifyBeforeBreakEnd callback.
		/// </summary>
		static Delegate? cb_getNotifyBeforeBreakEnd;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the NotifyBeforeBreakEnd getter.
		/// </summary>
		static Delegate GetGetNotifyBeforeBreakEndHandler ()
		{
			if (cb_getNotifyBeforeBreakEnd == null)
				cb_getNotifyBeforeBreakEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetNotifyBeforeBreakEnd);
			return cb_getNotifyBeforeBreakEnd;
		}

		/// <summary>
		/// Returns the peer's NotifyBeforeBreakEnd value to a Java caller.
		/// </summary>
		static bool n_GetNotifyBeforeBreakEnd (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NotifyBeforeBreakEnd;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setNotifyBeforeBreakEnd callback.
		/// </summary>
		static Delegate? cb_setNotifyBeforeBreakEnd_Z;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the setter callback delegate.
		/// </summary>
		static Delegate GetSetNotifyBeforeBreakEnd_ZHandler ()
		{
			if (cb_setNotifyBeforeBreakEnd_Z == null)
				cb_setNotifyBeforeBreakEnd_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNotifyBeforeBreakEnd_Z);
			return cb_setNotifyBeforeBreakEnd_Z;
		}

		/// <summary>
		/// Assigns the incoming bool through the virtual property so overrides see it.
		/// </summary>
		static void n_SetNotifyBeforeBreakEnd_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyBeforeBreakEnd = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A boolean property backed by the Java getNotifyBeforeBreakEnd and
		/// setNotifyBeforeBreakEnd methods.
		/// </summary>
		public virtual unsafe bool NotifyBeforeBreakEnd {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getNotifyBeforeBreakEnd' and count(parameter)=0]"
			[Register ("getNotifyBeforeBreakEnd", "()Z", "GetGetNotifyBeforeBreakEndHandler")]
			get {
				// Returns the Java getter's result without caching it.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("getNotifyBeforeBreakEnd.()Z", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setNotifyBeforeBreakEnd' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setNotifyBeforeBreakEnd", "(Z)V", "GetSetNotifyBeforeBreakEnd_ZHandler")]
			set {
				// Passes the bool in slot 0 to the Java setter with signature (Z)V.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNotifyBeforeBreakEnd.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getNotifyBeforeBreakEndTime callback.
		/// </summary>
		static Delegate? cb_getNotifyBeforeBreakEndTime;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the NotifyBeforeBreakEndTime getter.
		/// </summary>
		static Delegate GetGetNotifyBeforeBreakEndTimeHandler ()
		{
			if (cb_getNotifyBeforeBreakEndTime == null)
				cb_getNotifyBeforeBreakEndTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNotifyBeforeBreakEndTime);
			return cb_getNotifyBeforeBreakEndTime;
		}

		/// <summary>
		/// Returns the managed int value of the resolved peer to Java.
		/// </summary>
		static int n_GetNotifyBeforeBreakEndTime (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NotifyBeforeBreakEndTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setNotifyBeforeBreakEndTime callback.
		/// </summary>
		static Delegate? cb_setNotifyBeforeBreakEndTime_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the delegate for the int setter callback.
		/// </summary>
		static Delegate GetSetNotifyBeforeBreakEndTime_IHandler ()
		{
			if (cb_setNotifyBeforeBreakEndTime_I == null)
				cb_setNotifyBeforeBreakEndTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetNotifyBeforeBreakEndTime_I);
			return cb_setNotifyBeforeBreakEndTime_I;
		}

		/// <summary>
		/// Assigns the int from Java through the virtual property.
		/// </summary>
		static void n_SetNotifyBeforeBreakEndTime_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyBeforeBreakEndTime = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int property backed by the Java object. No relation to NotifyBeforeBreakEnd is
		/// enforced here; each property is set independently.
		/// </summary>
		public virtual unsafe int NotifyBeforeBreakEndTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getNotifyBeforeBreakEndTime' and count(parameter)=0]"
			[Register ("getNotifyBeforeBreakEndTime", "()I", "GetGetNotifyBeforeBreakEndTimeHandler")]
			get {
				// Calls the Java int getter and returns its result.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getNotifyBeforeBreakEndTime.()I", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setNotifyBeforeBreakEndTime' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setNotifyBeforeBreakEndTime", "(I)V", "GetSetNotifyBeforeBreakEndTime_IHandler")]
			set {
				// Puts the int in slot 0 and calls the Java setter.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNotifyBeforeBreakEndTime.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getNotifyBeforeBreakTime callback.
		/// </summary>
		static Delegate? cb_getNotifyBeforeBreakTime;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the NotifyBeforeBreakTime getter.
		/// </summary>
		static Delegate GetGetNotifyBeforeBreakTimeHandler ()
		{
			if (cb_getNotifyBeforeBreakTime == null)
				cb_getNotifyBeforeBreakTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNotifyBeforeBreakTime);
			return cb_getNotifyBeforeBreakTime;
		}

		/// <summary>
		/// Returns the peer's NotifyBeforeBreakTime to Java by value.
		/// </summary>
		static int n_GetNotifyBeforeBreakTime (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NotifyBeforeBreakTime;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setNotifyBeforeBreakTime callback.
		/// </summary>
		static Delegate? cb_setNotifyBeforeBreakTime_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the setter callback delegate.
		/// </summary>
		static Delegate GetSetNotifyBeforeBreakTime_IHandler ()
		{
			if (cb_setNotifyBeforeBreakTime_I == null)
				cb_setNotifyBeforeBreakTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetNotifyBeforeBreakTime_I);
			return cb_setNotifyBeforeBreakTime_I;
		}

		/// <summary>
		/// Assigns the int received from Java through the virtual property.
		/// </summary>
		static void n_SetNotifyBeforeBreakTime_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.NotifyBeforeBreakTime = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// An int property that is independent of NotifyBeforeBreak; setting one does not change
		/// the other on the managed side.
		/// </summary>
		public virtual unsafe int NotifyBeforeBreakTime {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getNotifyBeforeBreakTime' and count(parameter)=0]"
			[Register ("getNotifyBeforeBreakTime", "()I", "GetGetNotifyBeforeBreakTimeHandler")]
			get {
				// Calls the Java getter with signature ()I.
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getNotifyBeforeBreakTime.()I", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setNotifyBeforeBreakTime' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setNotifyBeforeBreakTime", "(I)V", "GetSetNotifyBeforeBreakTime_IHandler")]
			set {
				// Calls the Java setter with the single int argument in slot 0.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNotifyBeforeBreakTime.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate cache for the getPriorCostCodeGuid callback, which returns an object reference.
		/// </summary>
		static Delegate? cb_getPriorCostCodeGuid;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the PriorCostCodeGuid getter.
		/// </summary>
		static Delegate GetGetPriorCostCodeGuidHandler ()
		{
			if (cb_getPriorCostCodeGuid == null)
				cb_getPriorCostCodeGuid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPriorCostCodeGuid);
			return cb_getPriorCostCodeGuid;
		}

		/// <summary>
		/// Reads the managed string and returns a new Java string reference to the caller.
		/// </summary>
		static IntPtr n_GetPriorCostCodeGuid (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.PriorCostCodeGuid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setPriorCostCodeGuid callback.
		/// </summary>
		static Delegate? cb_setPriorCostCodeGuid_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the string setter callback delegate.
		/// </summary>
		static Delegate GetSetPriorCostCodeGuid_Ljava_lang_String_Handler ()
		{
			if (cb_setPriorCostCodeGuid_Ljava_lang_String_ == null)
				cb_setPriorCostCodeGuid_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPriorCostCodeGuid_Ljava_lang_String_);
			return cb_setPriorCostCodeGuid_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument without taking ownership, then assigns it through the
		/// virtual property.
		/// </summary>
		static void n_SetPriorCostCodeGuid_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PriorCostCodeGuid = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Held as a plain string; nothing here parses or checks its format.
		/// </summary>
		public virtual unsafe string PriorCostCodeGuid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getPriorCostCodeGuid' and count(parameter)=0]"
			[Register ("getPriorCostCodeGuid", "()Ljava/lang/String;", "GetGetPriorCostCodeGuidHandler")]
			get {
				// TransferLocalRef lets GetString release the local reference returned by the Java
				// getter.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPriorCostCodeGuid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setPriorCostCodeGuid' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setPriorCostCodeGuid", "(Ljava/lang/String;)V", "GetSetPriorCostCodeGuid_Ljava_lang_String_Handler")]
			set {
				// A local reference is created for the argument and freed in the finally block
				// below.
				var native_value = JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setPriorCostCodeGuid.(Ljava/lang/String;)V", this, __args);
				} finally {
					// Deleting the reference here keeps local references from piling up when the
					// setter is called in a loop.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getPriorEquipmentGuids callback, which returns a list reference.
		/// </summary>
		static Delegate? cb_getPriorEquipmentGuids;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the PriorEquipmentGuids getter.
		/// </summary>
		static Delegate GetGetPriorEquipmentGuidsHandler ()
		{
			if (cb_getPriorEquipmentGuids == null)
				cb_getPriorEquipmentGuids = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPriorEquipmentGuids);
			return cb_getPriorEquipmentGuids;
		}

		/// <summary>
		/// ToLocalJniHandle turns the managed IList&lt;string&gt; into a Java list local reference.
		/// Java receives that reference as the method's return value.
		/// </summary>
		static IntPtr n_GetPriorEquipmentGuids (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.PriorEquipmentGuids);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setPriorEquipmentGuids callback. The suffix reflects the
		/// java.util.ArrayList parameter type.
		/// </summary>
		static Delegate? cb_setPriorEquipmentGuids_Ljava_util_ArrayList_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the list setter callback delegate.
		/// </summary>
		static Delegate GetSetPriorEquipmentGuids_Ljava_util_ArrayList_Handler ()
		{
			if (cb_setPriorEquipmentGuids_Ljava_util_ArrayList_ == null)
				cb_setPriorEquipmentGuids_Ljava_util_ArrayList_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPriorEquipmentGuids_Ljava_util_ArrayList_);
			return cb_setPriorEquipmentGuids_Ljava_util_ArrayList_;
		}

		/// <summary>
		/// Entry point for Java calling setPriorEquipmentGuids on a managed peer. It wraps the
		/// incoming list and assigns it through the virtual property.
		/// </summary>
		static void n_SetPriorEquipmentGuids_Ljava_util_ArrayList_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// FromJniHandle wraps the Java list as a managed IList<string> without taking
			// ownership, since the caller owns native_p0. A null Java list gives a null IList.
			global::System.Collections.Generic.IList<string>? p0 = global::Android.Runtime.JavaList<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PriorEquipmentGuids = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Unlike the string properties, this one is declared nullable, so null is an expected
		/// value in both directions.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string>? PriorEquipmentGuids {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getPriorEquipmentGuids' and count(parameter)=0]"
			[Register ("getPriorEquipmentGuids", "()Ljava/util/ArrayList;", "GetGetPriorEquipmentGuidsHandler")]
			get {
				// The local reference from the Java getter is handed to FromJniHandle with
				// TransferLocalRef. The returned IList is backed by that Java list, not copied
				// into a managed list.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPriorEquipmentGuids.()Ljava/util/ArrayList;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setPriorEquipmentGuids' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList']]"
			[Register ("setPriorEquipmentGuids", "(Ljava/util/ArrayList;)V", "GetSetPriorEquipmentGuids_Ljava_util_ArrayList_Handler")]
			set {
				// Converts the managed list to a Java list local reference for the call. That
				// reference is released in the finally block.
				var native_value = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setPriorEquipmentGuids.(Ljava/util/ArrayList;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
					// Keeps value reachable until the Java call has finished with its handle.
					// Without this, a Java-backed list could be collected while its reference is
					// still in use.
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getPriorLocationGuid callback.
		/// </summary>
		static Delegate? cb_getPriorLocationGuid;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the PriorLocationGuid getter.
		/// </summary>
		static Delegate GetGetPriorLocationGuidHandler ()
		{
			if (cb_getPriorLocationGuid == null)
				cb_getPriorLocationGuid = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPriorLocationGuid);
			return cb_getPriorLocationGuid;
		}

		/// <summary>
		/// Returns the peer's PriorLocationGuid to Java as a new string reference.
		/// </summary>
		static IntPtr n_GetPriorLocationGuid (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.PriorLocationGuid);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setPriorLocationGuid callback.
		/// </summary>
		static Delegate? cb_setPriorLocationGuid_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the string setter callback delegate.
		/// </summary>
		static Delegate GetSetPriorLocationGuid_Ljava_lang_String_Handler ()
		{
			if (cb_setPriorLocationGuid_Ljava_lang_String_ == null)
				cb_setPriorLocationGuid_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPriorLocationGuid_Ljava_lang_String_);
			return cb_setPriorLocationGuid_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java argument with DoNotTransfer and assigns it through the virtual
		/// property.
		/// </summary>
		static void n_SetPriorLocationGuid_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PriorLocationGuid = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A string property read and written through Java on every access, with no managed copy
		/// kept.
		/// </summary>
		public virtual unsafe string PriorLocationGuid {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getPriorLocationGuid' and count(parameter)=0]"
			[Register ("getPriorLocationGuid", "()Ljava/lang/String;", "GetGetPriorLocationGuidHandler")]
			get {
				// Consumes the Java getter's local reference through TransferLocalRef.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPriorLocationGuid.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setPriorLocationGuid' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setPriorLocationGuid", "(Ljava/lang/String;)V", "GetSetPriorLocationGuid_Ljava_lang_String_Handler")]
			set {
				// Creates the Java string argument, which is freed in the finally block whether or
				// not the call throws.
				var native_value = JNIEnv.NewString (value);
				try {
					global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setPriorLocationGuid.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getSpecifyMealBreakDuration callback.
		/// </summary>
		static Delegate? cb_getSpecifyMealBreakDuration;
#pragma warning disable 0169
		/// <summary>
		/// Referenced by name from the Register attribute on the SpecifyMealBreakDuration getter.
		/// </summary>
		static Delegate GetGetSpecifyMealBreakDurationHandler ()
		{
			if (cb_getSpecifyMealBreakDuration == null)
				cb_getSpecifyMealBreakDuration = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetSpecifyMealBreakDuration);
			return cb_getSpecifyMealBreakDuration;
		}

		/// <summary>
		/// Returns the peer's SpecifyMealBreakDuration flag to Java by value.
		/// </summary>
		static bool n_GetSpecifyMealBreakDuration (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SpecifyMealBreakDuration;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setSpecifyMealBreakDuration callback.
		/// </summary>
		static Delegate? cb_setSpecifyMealBreakDuration_Z;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the boolean setter callback delegate.
		/// </summary>
		static Delegate GetSetSpecifyMealBreakDuration_ZHandler ()
		{
			if (cb_setSpecifyMealBreakDuration_Z == null)
				cb_setSpecifyMealBreakDuration_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetSpecifyMealBreakDuration_Z);
			return cb_setSpecifyMealBreakDuration_Z;
		}

		/// <summary>
		/// Assigns the bool from Java through the virtual property.
		/// </summary>
		static void n_SetSpecifyMealBreakDuration_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Mitato.Mobile.Dotnet.MealBreakInfo __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SpecifyMealBreakDuration = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// A boolean flag independent of MealBreakDuration; nothing here links the two values.
		/// </summary>
		public virtual unsafe bool SpecifyMealBreakDuration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='getSpecifyMealBreakDuration' and count(parameter)=0]"
			[Register ("getSpecifyMealBreakDuration", "()Z", "GetGetSpecifyMealBreakDurationHandler")]
			get {
				// Calls the Java boolean getter and returns its result.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("getSpecifyMealBreakDuration.()Z", this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakInfo']/method[@name='setSpecifyMealBreakDuration' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("setSpecifyMealBreakDuration", "(Z)V", "GetSetSpecifyMealBreakDuration_ZHandler")]
			set {
				// Passes the flag in slot 0 to the Java setter with signature (Z)V.
				global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSpecifyMealBreakDuration.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Shared lookup table for this type, binding the JNI class name to the managed type. Every
		/// property call and the constructor resolve Java methods through it by their
		/// "name.signature" strings, so the class name must match the Java class exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/MealBreakInfo", typeof (MealBreakInfo));

		/// <summary>
		/// Exposes the JNI handle of the Java class for internal callers. It reads the same
		/// reference held by _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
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
		/// Wraps an existing Java object. transfer tells the base whether the new peer takes
		/// ownership of javaReference or leaves it with the caller.
		/// </summary>
		protected MealBreakInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public unsafe MealBreakInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, a Java object already backs this peer, and creating
			// another would orphan it. So construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than typeof(MealBreakInfo) lets a managed subclass be
			// created with its own Java type.
			var peer_reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the new local reference so the peer's handle holds the Java
			// object. This must happen before FinishCreateInstance, which needs the handle set.
			SetHandle (peer_reference.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction by running the Java "()V" constructor on the instance whose
			// handle was registered on the previous line.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}
