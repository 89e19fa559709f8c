/*
 * Gives .NET code direct access to three public fields of a Java object, two strings and an int,
 * reading and writing them through JNI field access with no Java getter or setter involved. The
 * field IDs come from _members, looked up by name and type signature. The three-argument
 * constructor creates the Java object from two strings and an int, and the protected one wraps an
 * existing reference.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
    /// <summary>
    /// Java wrapper for RecentEntityInfo
    /// </summary>
    [global::Android.Runtime.Register("com/mitato/mobile/dotnet/RecentEntityInfo", DoNotGenerateAcw=true)]
    public class RecentEntityInfo : global::Java.Lang.Object
    {
        // Metadata.xml XPath class reference path: com/mitato/mobile/dotnet/RecentEntityInfo
        static readonly JniPeerMembers _members = new XAPeerMembers("com/mitato/mobile/dotnet/RecentEntityInfo", typeof(RecentEntityInfo));

        // Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='RecentEntityInfo']/field[@name='Guid']"
        [Register ("Guid")]
        public string Guid {
            get {
                // Reads the field as an object reference and copies it into a .NET string;
                // TransferLocalRef then deletes the local reference, and a null field comes back
                // as null.
                return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("Guid.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // The field keeps its own reference to the new Java string, so the local reference
                // is deleted in finally whether SetValue succeeds or throws.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("Guid.Ljava/lang/String;", this, new JniObjectReference (native_value));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='RecentEntityInfo']/field[@name='Kind']"
        [Register ("Kind")]
        public int Kind {
            get {
                // Kind.I names an int field, so the value is read and written directly without any
                // reference handling.
                return _members.InstanceFields.GetInt32Value ("Kind.I", this);
            }
            set {
                _members.InstanceFields.SetValue ("Kind.I", this, value);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='RecentEntityInfo']/field[@name='Title']"
        [Register ("Title")]
        public string Title {
            get {
                // Same read path as Guid, for the Title field.
                return JNIEnv.GetString (_members.InstanceFields.GetObjectValue ("Title.Ljava/lang/String;", this).Handle, JniHandleOwnership.TransferLocalRef);
            }
            set {
                // Same write path as Guid: new local string, store, then release.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    _members.InstanceFields.SetValue ("Title.Ljava/lang/String;", this, new JniObjectReference (native_value));
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        /// <summary>
        /// JNI handle of the registered Java class, for internal code that needs it directly.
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
        /// Used by the runtime to wrap an existing Java object; transfer says how the given
        /// reference is owned.
        /// </summary>
        protected RecentEntityInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='RecentEntityInfo']/constructor[@name='RecentEntityInfo' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
        [Register (".ctor", "(Ljava/lang/String;Ljava/lang/String;I)V", "")]
        public unsafe RecentEntityInfo (string? p0, string? p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object is already bound, so none is created here.
            if (Handle != IntPtr.Zero)
                return;

            // Both strings become local references before the try; a null argument becomes a Java
            // null.
            IntPtr native_p0 = JNIEnv.NewString (p0);
            IntPtr native_p1 = JNIEnv.NewString (p1);
            try {
                // Three slots in the order of the Java signature, String, String, int; the order
                // must match that signature.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (native_p0);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (p2);
                // The constructor is found by its signature; GetType() lets a managed subclass get
                // an instance of its own Java class.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Ljava/lang/String;I)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Ljava/lang/String;I)V", this, __args);
            } finally {
                // Runs in finally, so both string references are freed even if construction
                // throws.
                JNIEnv.DeleteLocalRef (native_p0);
                JNIEnv.DeleteLocalRef (native_p1);
            }
        }

    }
}
