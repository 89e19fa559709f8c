/*
 * Lets .NET code read and write seven properties of a Java object, one string, three booleans...
 * correction: one string, two booleans and four ints, each getter or setter forwarding to the
 * matching Java get or set method through JNI. Strings are copied into new Java strings or .NET
 * strings, while ints and booleans pass as plain values. _members holds the Java class and the
 * method IDs it looks up by name and signature, and every call goes through it. In the other
 * direction, the Get...Handler methods build and cache delegates that Java invokes for a managed
 * subclass's overrides, and each n_ method finds the managed peer of the Java this and uses the
 * same virtual property. The public constructor creates a new Java object, and the protected one
 * wraps an existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
    /// <summary>
    /// Java wrapper for MealBreakNotificationInfo
    /// </summary>
    [global::Android.Runtime.Register("com/mitato/mobile/dotnet/MealBreakNotificationInfo", DoNotGenerateAcw=true)]
    public class MealBreakNotificationInfo : global::Java.Lang.Object
    {
        // Metadata.xml XPath class reference path: com/mitato/mobile/dotnet/MealBreakNotificationInfo
        static readonly JniPeerMembers _members = new XAPeerMembers("com/mitato/mobile/dotnet/MealBreakNotificationInfo", typeof(MealBreakNotificationInfo));

        /// <summary>
        /// Nothing is cached on the managed side, so each get makes a fresh JNI call and returns a
        /// new .NET string, and each set makes a fresh Java string.
        /// </summary>
        public virtual unsafe global::System.String EventHistory {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getEventHistory' and count(parameter)=0]"
            [Register ("getEventHistory", "()Ljava/lang/String;", "GetGetEventHistoryHandler")]
            get {
                // The key is the method name plus its JNI signature (no arguments, returns
                // java.lang.String); _members resolves the method ID from it on first use and
                // reuses that ID afterwards.
                const string __id = "getEventHistory.()Ljava/lang/String;";
                
                try {
                    // No arguments are passed, so the argument pointer is null; the result is a
                    // JNI local reference to the returned string, or a null reference if Java
                    // returned null.
                    JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                    // TransferLocalRef makes GetString copy the characters into a .NET string and
                    // then delete the local reference, so none is left behind; a null Java string
                    // comes back as null.
                    return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setEventHistory' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register ("setEventHistory", "(Ljava/lang/String;)V", "GetSetEventHistory_Ljava_lang_String_Handler")]
            set {
                // The signature (Ljava/lang/String;)V means one String argument and a void result.
                const string __id = "setEventHistory.(Ljava/lang/String;)V";
                // Copies the .NET string into a new Java string held as a local reference; a null
                // value gives a zero handle, which Java sees as null.
                IntPtr native_value = JNIEnv.NewString (value);
                try
                {
                    // One stack slot is enough for the single argument, and the buffer lives only
                    // for this call, so nothing is allocated on the heap or pinned.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    // If the Java setter keeps the string, it holds its own reference to it, so
                    // the local reference can be released once the call returns.
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                }
                finally
                {
                        // Runs in finally, so the local reference is freed even when the Java call
                        // throws; repeated sets on one thread would otherwise keep adding local
                        // references.
                        JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// Ints cross JNI as 32-bit values with no conversion, so any int, including zero or a
        /// negative number, reaches Java unchanged; no range check is made here.
        /// </summary>
        public virtual unsafe int MealBreakDuration {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getMealBreakDuration' and count(parameter)=0]"
            [Register ("getMealBreakDuration", "()I", "GetGetMealBreakDurationHandler")]
            get {
                const string __id = "getMealBreakDuration.()I";
                
                try {
                    // The primitive comes back directly, so unlike the string getter there is no
                    // reference to release.
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setMealBreakDuration' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("setMealBreakDuration", "(I)V", "GetSetMealBreakDuration_IHandler")]
            set {
                // (I)V means one int argument and no result.
                const string __id = "setMealBreakDuration.(I)V";
                try {
                    // Primitive arguments need no JNI reference, so unlike the string setter
                    // nothing is created before the call or deleted after it.
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // JniArgumentValue(int) stores the value in the int member of the jvalue the
                    // call reads.
                    __args [0] = new JniArgumentValue (value);
                    // Invoked on this object's Java handle; the new value is stored only on the
                    // Java side.
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// The same int round trip as MealBreakDuration, through getMealBreakTimeWorkedMinimum and
        /// setMealBreakTimeWorkedMinimum.
        /// </summary>
        public virtual unsafe int MealBreakTimeWorkedMinimum {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getMealBreakTimeWorkedMinimum' and count(parameter)=0]"
            [Register ("getMealBreakTimeWorkedMinimum", "()I", "GetGetMealBreakTimeWorkedMinimumHandler")]
            get {
                const string __id = "getMealBreakTimeWorkedMinimum.()I";
                
                try {
                    // Returns the Java int directly.
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setMealBreakTimeWorkedMinimum' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("setMealBreakTimeWorkedMinimum", "(I)V", "GetSetMealBreakTimeWorkedMinimum_IHandler")]
            set {
                // One int argument, void result.
                const string __id = "setMealBreakTimeWorkedMinimum.(I)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // Passed by value; the setter keeps no managed copy.
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Booleans map to the JNI Z type; the getter turns the jboolean result into a .NET bool
        /// and the setter passes a bool back.
        /// </summary>
        public virtual unsafe bool NotifyBeforeBreak {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getNotifyBeforeBreak' and count(parameter)=0]"
            [Register ("getNotifyBeforeBreak", "()Z", "GetGetNotifyBeforeBreakHandler")]
            get {
                // ()Z means no arguments and a boolean result.
                const string __id = "getNotifyBeforeBreak.()Z";
                
                try {
                    // Boolean results need no reference handling either.
                    return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setNotifyBeforeBreak' and count(parameter)=1 and parameter[1][@type='boolean']]"
            [Register ("setNotifyBeforeBreak", "(Z)V", "GetSetNotifyBeforeBreak_ZHandler")]
            set {
                // (Z)V means one boolean argument and no result.
                const string __id = "setNotifyBeforeBreak.(Z)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // JniArgumentValue(bool) stores true or false in the boolean member of the
                    // jvalue.
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Read and written by its own Java calls, so setting it here never changes
        /// NotifyBeforeBreakEndTime or NotifyBeforeBreak.
        /// </summary>
        public virtual unsafe bool NotifyBeforeBreakEnd {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getNotifyBeforeBreakEnd' and count(parameter)=0]"
            [Register ("getNotifyBeforeBreakEnd", "()Z", "GetGetNotifyBeforeBreakEndHandler")]
            get {
                // Name plus ()Z signature, resolved once and then reused.
                const string __id = "getNotifyBeforeBreakEnd.()Z";
                
                try {
                    return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setNotifyBeforeBreakEnd' and count(parameter)=1 and parameter[1][@type='boolean']]"
            [Register ("setNotifyBeforeBreakEnd", "(Z)V", "GetSetNotifyBeforeBreakEnd_ZHandler")]
            set {
                // One boolean argument, void result.
                const string __id = "setNotifyBeforeBreakEnd.(Z)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Nothing here ties this int to NotifyBeforeBreakEnd, so a value can be set while that
        /// flag is false; each accessor is a separate JNI call.
        /// </summary>
        public virtual unsafe int NotifyBeforeBreakEndTime {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getNotifyBeforeBreakEndTime' and count(parameter)=0]"
            [Register ("getNotifyBeforeBreakEndTime", "()I", "GetGetNotifyBeforeBreakEndTimeHandler")]
            get {
                const string __id = "getNotifyBeforeBreakEndTime.()I";
                
                try {
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setNotifyBeforeBreakEndTime' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("setNotifyBeforeBreakEndTime", "(I)V", "GetSetNotifyBeforeBreakEndTime_IHandler")]
            set {
                // (I)V signature for the int setter.
                const string __id = "setNotifyBeforeBreakEndTime.(I)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Like NotifyBeforeBreakEndTime, this int travels through its own getter and setter pair
        /// and is not checked against NotifyBeforeBreak.
        /// </summary>
        public virtual unsafe int NotifyBeforeBreakTime {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='getNotifyBeforeBreakTime' and count(parameter)=0]"
            [Register ("getNotifyBeforeBreakTime", "()I", "GetGetNotifyBeforeBreakTimeHandler")]
            get {
                const string __id = "getNotifyBeforeBreakTime.()I";
                
                try {
                    return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
                } finally {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/method[@name='setNotifyBeforeBreakTime' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register ("setNotifyBeforeBreakTime", "(I)V", "GetSetNotifyBeforeBreakTime_IHandler")]
            set {
                // One int argument, void result.
                const string __id = "setNotifyBeforeBreakTime.(I)V";
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (value);
                    // The last of the forwarding setters; the argument buffer is discarded when
                    // the method returns.
                    _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
                } finally {
                }
            }
        }

        /// <summary>
        /// Hidden from the debugger and IntelliSense; gives the base class and runtime this class's
        /// JNI member cache.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// JNI handle of the registered Java class, taken from the peer type cached in _members.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Reports the managed type that _members was built for.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The same class handle as ThresholdClass, exposed internally for code that needs the Java
        /// class directly.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer tells the base
        /// class whether to take over the given reference or leave it with the caller.
        /// </summary>
        protected MealBreakNotificationInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// One cached delegate per Java-callable accessor, filled on first request by the matching
        /// Get...Handler; the static fields also keep each delegate alive while native code holds
        /// its function pointer.
        /// </summary>
        static Delegate cb_getEventHistory;
        static Delegate cb_setEventHistory_Ljava_lang_String_;
        static Delegate cb_getMealBreakDuration;
        static Delegate cb_setMealBreakDuration_I;
        static Delegate cb_getMealBreakTimeWorkedMinimum;
        static Delegate cb_setMealBreakTimeWorkedMinimum_I;
        static Delegate cb_getNotifyBeforeBreak;
        static Delegate cb_setNotifyBeforeBreak_Z;
        static Delegate cb_getNotifyBeforeBreakEnd;
        static Delegate cb_setNotifyBeforeBreakEnd_Z;
        static Delegate cb_getNotifyBeforeBreakEndTime;
        static Delegate cb_setNotifyBeforeBreakEndTime_I;
        static Delegate cb_getNotifyBeforeBreakTime;
        static Delegate cb_setNotifyBeforeBreakTime_I;

        /// <summary>
        /// Named in the Register attribute on the EventHistory getter; the runtime calls it while
        /// registering native methods for a Java class that overrides getEventHistory, and gets
        /// back the delegate Java will invoke.
        /// </summary>
        static Delegate GetGetEventHistoryHandler ()
        {
            // Created only on first request and reused afterwards; JNINativeWrapper.CreateDelegate
            // wraps n_GetEventHistory so the runtime handles exceptions thrown in managed code,
            // and the cast gives it the env-plus-this, returns-reference shape.
            if (cb_getEventHistory == null)
                cb_getEventHistory = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventHistory);
            return cb_getEventHistory;
        }

        /// <summary>
        /// Entry point from Java that gets the value from the virtual property, so a managed
        /// override supplies it.
        /// </summary>
        static IntPtr n_GetEventHistory (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because the reference belongs to the JNI call; the ! only silences
            // nullable warnings and performs no check.
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns a new local reference that Java receives as the method result; a null
            // property gives a null Java string.
            return JNIEnv.NewString (__this.EventHistory);
        }

        static Delegate GetSetEventHistory_Ljava_lang_String_Handler ()
        {
            // The cast to _JniMarshal_PPL_V matches env, this and one object reference with no
            // result.
            if (cb_setEventHistory_Ljava_lang_String_ == null)
                cb_setEventHistory_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetEventHistory_Ljava_lang_String_);
            return cb_setEventHistory_Ljava_lang_String_;
        }

        /// <summary>
        /// Called from Java with the string argument as a raw reference.
        /// </summary>
        static void n_SetEventHistory_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // DoNotTransfer leaves the caller's reference to the argument alone; a null Java
            // string becomes a null value despite the !.
            var p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
            // Assigning the virtual property lets a managed override receive the value.
            __this.EventHistory = p0;
        }

        static Delegate GetGetMealBreakDurationHandler ()
        {
            // Built once with the env-plus-this, returns-int shape.
            if (cb_getMealBreakDuration == null)
                cb_getMealBreakDuration = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMealBreakDuration);
            return cb_getMealBreakDuration;
        }

        static int n_GetMealBreakDuration (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Ints return directly with no reference handling.
            return __this.MealBreakDuration;
        }

        static Delegate GetSetMealBreakDuration_IHandler ()
        {
            // Built once with the env, this and one int, no result shape.
            if (cb_setMealBreakDuration_I == null)
                cb_setMealBreakDuration_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMealBreakDuration_I);
            return cb_setMealBreakDuration_I;
        }

        static void n_SetMealBreakDuration_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The int arrives as a plain value and is handed to the property unchanged.
            __this.MealBreakDuration = p0;
        }

        static Delegate GetGetMealBreakTimeWorkedMinimumHandler ()
        {
            // Cached on first use like the other handlers.
            if (cb_getMealBreakTimeWorkedMinimum == null)
                cb_getMealBreakTimeWorkedMinimum = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetMealBreakTimeWorkedMinimum);
            return cb_getMealBreakTimeWorkedMinimum;
        }

        static int n_GetMealBreakTimeWorkedMinimum (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the virtual property, so an override decides what Java sees.
            return __this.MealBreakTimeWorkedMinimum;
        }

        static Delegate GetSetMealBreakTimeWorkedMinimum_IHandler ()
        {
            if (cb_setMealBreakTimeWorkedMinimum_I == null)
                cb_setMealBreakTimeWorkedMinimum_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetMealBreakTimeWorkedMinimum_I);
            return cb_setMealBreakTimeWorkedMinimum_I;
        }

        static void n_SetMealBreakTimeWorkedMinimum_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Same pattern as the other int setters.
            __this.MealBreakTimeWorkedMinimum = p0;
        }

        static Delegate GetGetNotifyBeforeBreakHandler ()
        {
            // Cast to the env-plus-this, returns-boolean shape.
            if (cb_getNotifyBeforeBreak == null)
                cb_getNotifyBeforeBreak = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetNotifyBeforeBreak);
            return cb_getNotifyBeforeBreak;
        }

        static bool n_GetNotifyBeforeBreak (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The bool becomes the JNI boolean result.
            return __this.NotifyBeforeBreak;
        }

        static Delegate GetSetNotifyBeforeBreak_ZHandler ()
        {
            if (cb_setNotifyBeforeBreak_Z == null)
                cb_setNotifyBeforeBreak_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNotifyBeforeBreak_Z);
            return cb_setNotifyBeforeBreak_Z;
        }

        static void n_SetNotifyBeforeBreak_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Writes through the virtual property so an override sees the new flag.
            __this.NotifyBeforeBreak = p0;
        }

        static Delegate GetGetNotifyBeforeBreakEndHandler ()
        {
            if (cb_getNotifyBeforeBreakEnd == null)
                cb_getNotifyBeforeBreakEnd = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_GetNotifyBeforeBreakEnd);
            return cb_getNotifyBeforeBreakEnd;
        }

        static bool n_GetNotifyBeforeBreakEnd (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the second boolean through its virtual property.
            return __this.NotifyBeforeBreakEnd;
        }

        static Delegate GetSetNotifyBeforeBreakEnd_ZHandler ()
        {
            if (cb_setNotifyBeforeBreakEnd_Z == null)
                cb_setNotifyBeforeBreakEnd_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNotifyBeforeBreakEnd_Z);
            return cb_setNotifyBeforeBreakEnd_Z;
        }

        static void n_SetNotifyBeforeBreakEnd_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Hands the flag to the property unchanged.
            __this.NotifyBeforeBreakEnd = p0;
        }

        static Delegate GetGetNotifyBeforeBreakEndTimeHandler ()
        {
            if (cb_getNotifyBeforeBreakEndTime == null)
                cb_getNotifyBeforeBreakEndTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNotifyBeforeBreakEndTime);
            return cb_getNotifyBeforeBreakEndTime;
        }

        static int n_GetNotifyBeforeBreakEndTime (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns the int from the virtual property.
            return __this.NotifyBeforeBreakEndTime;
        }

        static Delegate GetSetNotifyBeforeBreakEndTime_IHandler ()
        {
            if (cb_setNotifyBeforeBreakEndTime_I == null)
                cb_setNotifyBeforeBreakEndTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetNotifyBeforeBreakEndTime_I);
            return cb_setNotifyBeforeBreakEndTime_I;
        }

        static void n_SetNotifyBeforeBreakEndTime_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Stores the incoming int through the property.
            __this.NotifyBeforeBreakEndTime = p0;
        }

        static Delegate GetGetNotifyBeforeBreakTimeHandler ()
        {
            if (cb_getNotifyBeforeBreakTime == null)
                cb_getNotifyBeforeBreakTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetNotifyBeforeBreakTime);
            return cb_getNotifyBeforeBreakTime;
        }

        static int n_GetNotifyBeforeBreakTime (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns the int from the virtual property.
            return __this.NotifyBeforeBreakTime;
        }

        static Delegate GetSetNotifyBeforeBreakTime_IHandler ()
        {
            if (cb_setNotifyBeforeBreakTime_I == null)
                cb_setNotifyBeforeBreakTime_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetNotifyBeforeBreakTime_I);
            return cb_setNotifyBeforeBreakTime_I;
        }

        static void n_SetNotifyBeforeBreakTime_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            var __this = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The last Java-callable setter; like the others it goes through the virtual property.
            __this.NotifyBeforeBreakTime = p0;
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='MealBreakNotificationInfo']/constructor[@name='MealBreakNotificationInfo' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public unsafe MealBreakNotificationInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound, as when Java created the
            // instance and the runtime is building its managed peer, so no second Java object is
            // made.
            if (Handle != IntPtr.Zero)
                return;

            // ()V is the no-argument constructor signature.
            const string __id = "()V";
            // Passing GetType() lets a managed subclass get an instance of its own Java class
            // rather than of the registered class; the result is a local reference.
            var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
            // TransferLocalRef hands the local reference to this object, which keeps its own
            // reference and releases the local one.
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            // Must follow SetHandle because it works on this object's handle; with
            // StartCreateInstance it finishes building the Java object.
            _members.InstanceMethods.FinishCreateInstance (__id, this, null);
        }

    }
}
