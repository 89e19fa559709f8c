/*
 * Exposes a Java class to .NET so that .NET code can create its instances and read and write its
 * eight properties through JNI. Each constructor turns its string arguments into Java local
 * references and packs all arguments into a stack array. It then asks the shared `_members` table
 * to allocate the Java object, attaches the handle, and runs the Java constructor. Each property
 * getter and setter calls the matching Java method through `_members`. In the other direction, a
 * lazily cached delegate wraps a static `n_` callback, so that Java calls can reach the virtual
 * managed property, including any override.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Mitato.Mobile.Dotnet {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/KnownEventInfo", DoNotGenerateAcw=true)]
	public class KnownEventInfo : global::Java.Lang.Object {
		
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/constructor[@name='KnownEventInfo' and count(parameter)=6 and parameter[1][@type='com.mitato.mobile.dotnet.EmployeeInfo'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='boolean'] and parameter[6][@type='boolean']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZ)V", "")]
		public unsafe KnownEventInfo (global::Com.Mitato.Mobile.Dotnet.EmployeeInfo? p0, string? p1, string? p2, string? p3, bool p4, bool p5) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor is given `IntPtr.Zero`, so a non-zero handle here means this
			// peer was already bound to a Java object before the body ran. Returning early keeps a
			// second Java instance from being created and the first one from being lost.
			if (Handle != IntPtr.Zero){
				return;
			}

			// The three strings are converted to Java local references before the `try`, so the
			// `finally` block can release each of them whether or not construction succeeds.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				// Six slots, filled in the same order as the six parameters of the JNI signature
				// below. The two bools go in as JNI booleans (`Z`) and need no reference handling.
				JniArgumentValue* __ps = stackalloc JniArgumentValue [6];
				// A null employee becomes a null Java reference. Otherwise the existing Java
				// handle of the managed peer is passed, and no new reference is created.
				__ps [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__ps [1] = new JniArgumentValue (native_p1);
				__ps [2] = new JniArgumentValue (native_p2);
				__ps [3] = new JniArgumentValue (native_p3);
				__ps [4] = new JniArgumentValue (p4);
				__ps [5] = new JniArgumentValue (p5);
				// Passing the runtime type, not the declaring type, lets the object created in
				// Java match the actual managed type when this constructor runs for a subclass.
				// This step only allocates the Java object; the Java constructor body runs later,
				// in `FinishCreateInstance`.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZ)V", GetType (), __ps);
				// The handle must be attached before the Java constructor runs, so that any call
				// back into managed code during construction finds this peer. `TransferLocalRef`
				// hands ownership of the returned local reference to the peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the Java constructor on the already allocated object with the same
				// signature and the same argument array. Both strings must match exactly, or the
				// lookup in `_members` resolves a different constructor or none.
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;ZZ)V", this, __ps);
			} finally {
				// The Java strings are only needed for the duration of the constructor call.
				// Deleting them in `finally` keeps JNI local references from piling up on a thread
				// that constructs many instances.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				// Keeps the managed employee reachable until after the Java constructor has
				// returned, so its Java handle, read in slot 0, is not collected in the middle of
				// the call.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/constructor[@name='KnownEventInfo' and count(parameter)=6 and parameter[1][@type='com.mitato.mobile.dotnet.EmployeeInfo'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String']]"
		[global::Android.Runtime.Register (".ctor", "(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe KnownEventInfo (global::Com.Mitato.Mobile.Dotnet.EmployeeInfo? p0, string? p1, string? p2, string? p3, string? p4, string? p5) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the other constructor: a handle that is already set means the
			// Java object exists and must not be created again.
			if (Handle != IntPtr.Zero){
				return;
			}

			// This overload takes five strings, so five local references are created here and all
			// five are released in the `finally` block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			IntPtr native_p4 = JNIEnv.NewString (p4);
			IntPtr native_p5 = JNIEnv.NewString (p5);
			try {
				// The layout matches the signature: slot 0 holds the employee handle and slots 1
				// to 5 hold the five Java strings, in parameter order.
				JniArgumentValue* __ps = stackalloc JniArgumentValue [6];
				__ps [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__ps [1] = new JniArgumentValue (native_p1);
				__ps [2] = new JniArgumentValue (native_p2);
				__ps [3] = new JniArgumentValue (native_p3);
				__ps [4] = new JniArgumentValue (native_p4);
				__ps [5] = new JniArgumentValue (native_p5);
				// The signature differs from the first constructor only in its last two
				// parameters, which are `java.lang.String` instead of `boolean`. That difference
				// is what selects this Java overload.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", GetType (), __ps);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/mitato/mobile/dotnet/EmployeeInfo;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __ps);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				JNIEnv.DeleteLocalRef (native_p4);
				JNIEnv.DeleteLocalRef (native_p5);
				// As in the first constructor, this guards the employee's Java handle until the
				// native call is finished.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Holds the delegate for the Java-to-managed getter callback. It stays null until the
		/// connector method below is first asked for it, and after that the same delegate is
		/// reused.
		/// </summary>
		static Delegate? cb_getCostCodeGuid;
#pragma warning disable 0169
		/// <summary>
		/// The connector named in the getter's `Register` attribute. The binding runtime calls it
		/// when it registers native callbacks for a managed subclass that overrides `CostCodeGuid`.
		/// </summary>
		static Delegate GetGetCostCodeGuidHandler ()
		{
			if (cb_getCostCodeGuid == null)
				cb_getCostCodeGuid = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCostCodeGuid));
			return cb_getCostCodeGuid;
		}

		/// <summary>
		/// Java invokes this when it calls `getCostCodeGuid` on an object backed by a managed
		/// subclass. `DoNotTransfer` is used because the caller still owns `native__this`. The
		/// value is read through the virtual property, so any override runs. It is returned as a
		/// new Java string reference.
		/// </summary>
		static IntPtr n_GetCostCodeGuid (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.CostCodeGuid);
		}
#pragma warning restore 0169

		static Delegate? cb_setCostCodeGuid_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCostCodeGuid_Ljava_lang_String_Handler ()
		{
			if (cb_setCostCodeGuid_Ljava_lang_String_ == null)
				cb_setCostCodeGuid_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetCostCodeGuid_Ljava_lang_String_));
			return cb_setCostCodeGuid_Ljava_lang_String_;
		}

		/// <summary>
		/// The incoming Java string is read without taking ownership, because the caller releases
		/// it. It is then stored through the virtual property setter.
		/// </summary>
		static void n_SetCostCodeGuid_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.CostCodeGuid = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getCostCodeGuid' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe string? CostCodeGuid {
			// Calls the Java getter with virtual dispatch. The `__id` string joins the method name
			// and its JNI signature, which is how `_members` looks up and caches the method.
			[Register ("getCostCodeGuid", "()Ljava/lang/String;", "GetGetCostCodeGuidHandler")]
			get {
				const string __id = "getCostCodeGuid.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Converts the returned Java string to a .NET string. `TransferLocalRef` also
				// releases the local reference the call produced, so nothing is left for the
				// caller to free.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setCostCodeGuid", "(Ljava/lang/String;)V", "GetSetCostCodeGuid_Ljava_lang_String_Handler")]
			set {
				const string __id = "setCostCodeGuid.(Ljava/lang/String;)V";
				// A new local reference is made for the value. The `finally` block deletes it once
				// the Java setter has returned, even if that call throws.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Same lazy, reused delegate cache as for `CostCodeGuid`, here for the `CostCodeName`
		/// getter callback.
		/// </summary>
		static Delegate? cb_getCostCodeName;
#pragma warning disable 0169
		static Delegate GetGetCostCodeNameHandler ()
		{
			if (cb_getCostCodeName == null)
				cb_getCostCodeName = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetCostCodeName));
			return cb_getCostCodeName;
		}

		/// <summary>
		/// Java reaches this only for objects whose managed type overrides `CostCodeName`. The
		/// returned string reference becomes the Java method's return value.
		/// </summary>
		static IntPtr n_GetCostCodeName (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.CostCodeName);
		}
#pragma warning restore 0169

		static Delegate? cb_setCostCodeName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetCostCodeName_Ljava_lang_String_Handler ()
		{
			if (cb_setCostCodeName_Ljava_lang_String_ == null)
				cb_setCostCodeName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetCostCodeName_Ljava_lang_String_));
			return cb_setCostCodeName_Ljava_lang_String_;
		}

		/// <summary>
		/// The Java argument stays owned by its caller. Only the converted .NET string is passed on
		/// to the property.
		/// </summary>
		static void n_SetCostCodeName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.CostCodeName = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getCostCodeName' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe string? CostCodeName {
			[Register ("getCostCodeName", "()Ljava/lang/String;", "GetGetCostCodeNameHandler")]
			get {
				const string __id = "getCostCodeName.()Ljava/lang/String;";
				// Returns null when the Java getter returns a null string. `JNIEnv.GetString` maps
				// a zero handle to null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setCostCodeName", "(Ljava/lang/String;)V", "GetSetCostCodeName_Ljava_lang_String_Handler")]
			set {
				const string __id = "setCostCodeName.(Ljava/lang/String;)V";
				// The same pattern as the other string setters: convert, call, then always delete
				// the temporary reference.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the `getEmployee` callback, which returns an object reference rather
		/// than a string.
		/// </summary>
		static Delegate? cb_getEmployee;
#pragma warning disable 0169
		static Delegate GetGetEmployeeHandler ()
		{
			if (cb_getEmployee == null)
				cb_getEmployee = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetEmployee));
			return cb_getEmployee;
		}

		/// <summary>
		/// Unlike the string callbacks, this one returns the employee's own Java object.
		/// `ToLocalJniHandle` produces a local reference to it, which Java receives as the return
		/// value.
		/// </summary>
		static IntPtr n_GetEmployee (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.Employee);
		}
#pragma warning restore 0169

		static Delegate? cb_setEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_;
#pragma warning disable 0169
		static Delegate GetSetEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_Handler ()
		{
			if (cb_setEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_ == null)
				cb_setEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_));
			return cb_setEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_;
		}

		/// <summary>
		/// `GetObject` returns the managed wrapper for the incoming Java `EmployeeInfo`.
		/// `DoNotTransfer` leaves the caller's reference intact.
		/// </summary>
		static void n_SetEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Mitato.Mobile.Dotnet.EmployeeInfo? p0 = global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Employee = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getEmployee' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe global::Com.Mitato.Mobile.Dotnet.EmployeeInfo? Employee {
			[Register ("getEmployee", "()Lcom/mitato/mobile/dotnet/EmployeeInfo;", "GetGetEmployeeHandler")]
			get {
				const string __id = "getEmployee.()Lcom/mitato/mobile/dotnet/EmployeeInfo;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Wraps the returned Java object in its managed `EmployeeInfo` peer and takes over
				// the returned local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setEmployee", "(Lcom/mitato/mobile/dotnet/EmployeeInfo;)V", "GetSetEmployee_Lcom_mitato_mobile_dotnet_EmployeeInfo_Handler")]
			set {
				const string __id = "setEmployee.(Lcom/mitato/mobile/dotnet/EmployeeInfo;)V";
				// No new JNI reference is created for an object argument, because the peer's
				// existing handle is passed. That is why this `finally` block only keeps the value
				// alive and deletes nothing.
				try {
					var __args = stackalloc JniArgumentValue [1];
					// A null value is sent to Java as a null reference, which clears the employee
					// on the Java side as far as this call is concerned.
					__args [0] = new JniArgumentValue (value == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					GC.KeepAlive (value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the boolean getter callback, built with the `PP_Z` marshal shape,
		/// which returns a JNI boolean.
		/// </summary>
		static Delegate? cb_getEmployeeHasMealBreakPolicy;
#pragma warning disable 0169
		static Delegate GetGetEmployeeHasMealBreakPolicyHandler ()
		{
			if (cb_getEmployeeHasMealBreakPolicy == null)
				cb_getEmployeeHasMealBreakPolicy = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetEmployeeHasMealBreakPolicy));
			return cb_getEmployeeHasMealBreakPolicy;
		}

		/// <summary>
		/// The result is a primitive, so nothing needs converting and no reference needs releasing.
		/// The virtual property value is returned directly to Java.
		/// </summary>
		static bool n_GetEmployeeHasMealBreakPolicy (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.EmployeeHasMealBreakPolicy;
		}
#pragma warning restore 0169

		static Delegate? cb_setEmployeeHasMealBreakPolicy_Z;
#pragma warning disable 0169
		static Delegate GetSetEmployeeHasMealBreakPolicy_ZHandler ()
		{
			if (cb_setEmployeeHasMealBreakPolicy_Z == null)
				cb_setEmployeeHasMealBreakPolicy_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetEmployeeHasMealBreakPolicy_Z));
			return cb_setEmployeeHasMealBreakPolicy_Z;
		}

		/// <summary>
		/// The Java boolean arrives as a .NET `bool` and is assigned through the virtual setter,
		/// which lets a subclass override intercept it.
		/// </summary>
		static void n_SetEmployeeHasMealBreakPolicy_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.EmployeeHasMealBreakPolicy = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getEmployeeHasMealBreakPolicy' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe bool EmployeeHasMealBreakPolicy {
			[Register ("getEmployeeHasMealBreakPolicy", "()Z", "GetGetEmployeeHasMealBreakPolicyHandler")]
			get {
				const string __id = "getEmployeeHasMealBreakPolicy.()Z";
				// Calls the Java getter and receives the boolean directly, with no reference
				// handling.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setEmployeeHasMealBreakPolicy", "(Z)V", "GetSetEmployeeHasMealBreakPolicy_ZHandler")]
			set {
				const string __id = "setEmployeeHasMealBreakPolicy.(Z)V";
				// One stack slot holds the boolean argument. There is no `try`/`finally` block
				// because no JNI reference is created that would need freeing.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for the `EventDateTime` getter callback, which, like the other string
		/// getters, uses the `PP_L` shape.
		/// </summary>
		static Delegate? cb_getEventDateTime;
#pragma warning disable 0169
		static Delegate GetGetEventDateTimeHandler ()
		{
			if (cb_getEventDateTime == null)
				cb_getEventDateTime = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetEventDateTime));
			return cb_getEventDateTime;
		}

		/// <summary>
		/// The date and time value is carried as a plain Java string. This class does no parsing or
		/// formatting of it.
		/// </summary>
		static IntPtr n_GetEventDateTime (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.EventDateTime);
		}
#pragma warning restore 0169

		static Delegate? cb_setEventDateTime_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetEventDateTime_Ljava_lang_String_Handler ()
		{
			if (cb_setEventDateTime_Ljava_lang_String_ == null)
				cb_setEventDateTime_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetEventDateTime_Ljava_lang_String_));
			return cb_setEventDateTime_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the Java string argument without taking ownership and stores it unchanged through
		/// the virtual property.
		/// </summary>
		static void n_SetEventDateTime_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.EventDateTime = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getEventDateTime' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe string? EventDateTime {
			[Register ("getEventDateTime", "()Ljava/lang/String;", "GetGetEventDateTimeHandler")]
			get {
				const string __id = "getEventDateTime.()Ljava/lang/String;";
				// The raw string from Java is returned as is. Any date interpretation is left to
				// the caller.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setEventDateTime", "(Ljava/lang/String;)V", "GetSetEventDateTime_Ljava_lang_String_Handler")]
			set {
				const string __id = "setEventDateTime.(Ljava/lang/String;)V";
				// The value is passed as a string. Whatever text is supplied, including null, is
				// handed to the Java setter unchanged.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the second boolean getter callback, `getIsOnMealBreak`.
		/// </summary>
		static Delegate? cb_getIsOnMealBreak;
#pragma warning disable 0169
		static Delegate GetGetIsOnMealBreakHandler ()
		{
			if (cb_getIsOnMealBreak == null)
				cb_getIsOnMealBreak = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_GetIsOnMealBreak));
			return cb_getIsOnMealBreak;
		}

		/// <summary>
		/// Returns the managed property value to Java. As with the other boolean callback, no
		/// conversion is needed.
		/// </summary>
		static bool n_GetIsOnMealBreak (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsOnMealBreak;
		}
#pragma warning restore 0169

		static Delegate? cb_setIsOnMealBreak_Z;
#pragma warning disable 0169
		static Delegate GetSetIsOnMealBreak_ZHandler ()
		{
			if (cb_setIsOnMealBreak_Z == null)
				cb_setIsOnMealBreak_Z = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPZ_V (n_SetIsOnMealBreak_Z));
			return cb_setIsOnMealBreak_Z;
		}

		/// <summary>
		/// Assigns through the virtual setter, so an override in a managed subclass sees writes
		/// that come from Java.
		/// </summary>
		static void n_SetIsOnMealBreak_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.IsOnMealBreak = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getIsOnMealBreak' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe bool IsOnMealBreak {
			[Register ("getIsOnMealBreak", "()Z", "GetGetIsOnMealBreakHandler")]
			get {
				const string __id = "getIsOnMealBreak.()Z";
				// Reads the flag from the Java object each time. The managed side keeps no copy.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
			[Register ("setIsOnMealBreak", "(Z)V", "GetSetIsOnMealBreak_ZHandler")]
			set {
				const string __id = "setIsOnMealBreak.(Z)V";
				// Packs the single boolean argument. As in the other boolean setter, there is
				// nothing to release afterwards.
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			}
		}

		/// <summary>
		/// Cached delegate for the `getLocationGuid` callback, created on first request and then
		/// reused.
		/// </summary>
		static Delegate? cb_getLocationGuid;
#pragma warning disable 0169
		static Delegate GetGetLocationGuidHandler ()
		{
			if (cb_getLocationGuid == null)
				cb_getLocationGuid = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLocationGuid));
			return cb_getLocationGuid;
		}

		/// <summary>
		/// Java reaches this only when the object's managed type overrides `LocationGuid`. The
		/// value becomes a new Java string for the caller.
		/// </summary>
		static IntPtr n_GetLocationGuid (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.LocationGuid);
		}
#pragma warning restore 0169

		static Delegate? cb_setLocationGuid_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLocationGuid_Ljava_lang_String_Handler ()
		{
			if (cb_setLocationGuid_Ljava_lang_String_ == null)
				cb_setLocationGuid_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetLocationGuid_Ljava_lang_String_));
			return cb_setLocationGuid_Ljava_lang_String_;
		}

		/// <summary>
		/// The incoming reference belongs to the Java caller, so only the converted .NET string is
		/// kept.
		/// </summary>
		static void n_SetLocationGuid_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.LocationGuid = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getLocationGuid' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe string? LocationGuid {
			[Register ("getLocationGuid", "()Ljava/lang/String;", "GetGetLocationGuidHandler")]
			get {
				const string __id = "getLocationGuid.()Ljava/lang/String;";
				// Virtual dispatch on the Java side means a Java subclass override of
				// `getLocationGuid` also takes effect here.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setLocationGuid", "(Ljava/lang/String;)V", "GetSetLocationGuid_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLocationGuid.(Ljava/lang/String;)V";
				// The temporary Java string lives only until the `finally` block below.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the last getter callback, `getLocationName`.
		/// </summary>
		static Delegate? cb_getLocationName;
#pragma warning disable 0169
		static Delegate GetGetLocationNameHandler ()
		{
			if (cb_getLocationName == null)
				cb_getLocationName = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_L (n_GetLocationName));
			return cb_getLocationName;
		}

		/// <summary>
		/// Reads the virtual property and returns it to Java as a new string reference.
		/// </summary>
		static IntPtr n_GetLocationName (IntPtr jnienv, IntPtr native__this)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.LocationName);
		}
#pragma warning restore 0169

		static Delegate? cb_setLocationName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLocationName_Ljava_lang_String_Handler ()
		{
			if (cb_setLocationName_Ljava_lang_String_ == null)
				cb_setLocationName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_SetLocationName_Ljava_lang_String_));
			return cb_setLocationName_Ljava_lang_String_;
		}

		/// <summary>
		/// Same ownership rule as the other string setters: `native_p0` is not released here,
		/// because its caller owns it.
		/// </summary>
		static void n_SetLocationName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			KnownEventInfo __this = global::Java.Lang.Object.GetObject<KnownEventInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.LocationName = p0;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='KnownEventInfo']/method[@name='getLocationName' and count(parameter)=0]"
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Major Code Smell", "S4275:Getters and setters should access the expected fields", Justification = "Must match Java type.")]
		public virtual unsafe string? LocationName {
			[Register ("getLocationName", "()Ljava/lang/String;", "GetGetLocationNameHandler")]
			get {
				const string __id = "getLocationName.()Ljava/lang/String;";
				// The result reference is consumed by the conversion on the next line.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setLocationName", "(Ljava/lang/String;)V", "GetSetLocationName_Ljava_lang_String_Handler")]
			set {
				const string __id = "setLocationName.(Ljava/lang/String;)V";
				// The value is converted, passed to Java, and then its temporary reference is
				// deleted in `finally`.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					var __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// One table per class, shared by all instances. It binds the Java class name to this
		/// managed type, and every method id and constructor signature used above is resolved and
		/// cached through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/KnownEventInfo", typeof (KnownEventInfo));
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Gives the base `Java.Lang.Object` code the same member table that this class's own
			// accessors use.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Supplies the Java class handle from `_members` to the base class machinery, which
			// uses it together with `ThresholdType`.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type paired with `ThresholdClass`, also taken from `_members`, so the
			// two always describe the same binding.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping a Java object that already exists, for example by `GetObject` above.
		/// It creates no Java instance and applies the given ownership mode to `javaReference`.
		/// </summary>
		protected KnownEventInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		internal static IntPtr class_ref {
			get {
				// Exposes the Java class reference held by `_members` to other code in this
				// assembly. The handle is not created or released here.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
	}
}
