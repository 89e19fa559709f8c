/*
 * Gives managed code access to a Java class's static data and action methods, and to one static
 * string field, over JNI. Each forwarding member builds a "name.descriptor" key, turns its
 * arguments into JNI values, calls through the shared _members table and converts the result back.
 * Arguments become JNI values in one of three ways: new local references for strings and lists,
 * the existing Handle for Java object wrappers, or the raw value for ints. Booleans and ints come
 * back as they are. Strings come back through GetString, single objects through GetObject, and
 * ArrayList results through JavaList. Local references created here are deleted in finally blocks,
 * and wrapper arguments are kept alive with GC.KeepAlive until the call returns. _members is the
 * only shared state, and the language's static initialization sets it before any member can run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet {
	/// <summary>
	/// Static entry points into the Java class of the same name. Each member finds its Java
	/// counterpart by name and JNI signature and forwards the call. DoNotGenerateAcw means no Java
	/// class is produced for this type, so com/mitato/mobile/dotnet/DNDataService must already
	/// exist in the app. This name must also match _members.
	/// </summary>
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/DNDataService", DoNotGenerateAcw=true)]
	public class DNDataService : global::Java.Lang.Object {
		
		/// <summary>
		/// Maps to a Java static String field. Every read and write goes to the Java class, so
		/// nothing is cached on the managed side, and a value changed from Java is seen on the next
		/// read.
		/// </summary>
		[Register ("SUPPORT_SEND_CRUMBS")]
		public static string SupportSendCrumbs {
			get {
				// The field is found by name plus type descriptor. With TransferLocalRef,
				// GetString takes over the returned local reference and releases it after
				// producing the managed string.
				return JNIEnv.GetString (_members.StaticFields.GetObjectValue ("SUPPORT_SEND_CRUMBS.Ljava/lang/String;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// NewString creates a Java string held by a local reference that this setter owns
				// and must release itself.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					// SetValue stores the string object in the static field. The field keeps the
					// string reachable on the Java side after the local reference below is gone.
					_members.StaticFields.SetValue ("SUPPORT_SEND_CRUMBS.Ljava/lang/String;", new JniObjectReference (native_value));
				} finally {
					// Runs even when SetValue throws, so a failed write still releases the local
					// reference. A JNI frame can hold only a limited number of local references.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Hides the inherited member of the same name. It returns the class reference that
		/// _members resolved for this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hidden from the debugger view and from editor completion. The value is the same static
		/// table that the static members use.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Every instance returns the one shared table, so instance and static lookups resolve
			// against the same Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Tells the base object which Java class this wrapper level stands for. It reads the
			// same _members table, so it stays consistent with ThresholdType.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// ManagedPeerType is the type given to the XAPeerMembers constructor below,
			// typeof(DNDataService).
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java instance already exists and needs a managed wrapper. transfer says
		/// whether the wrapper takes over javaReference or only borrows it.
		/// </summary>
		protected DNDataService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Every static and instance member resolves fields and methods through this one table. The
		/// class name here must equal the one in the Register attribute on the type, or the lookups
		/// target a different class.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/mitato/mobile/dotnet/DNDataService", typeof (DNDataService));

		/// <summary>
		/// Ties this constructor to the Java no-argument constructor, whose descriptor is "()V".
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe DNDataService ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";
			// A non-zero handle means a Java peer is already bound to this object, so no second
			// Java instance is created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Passes the runtime type of this object, not DNDataService, so a managed subclass is
			// created from its own Java class. The null argument list matches the empty
			// descriptor.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The new reference must be bound to this wrapper before FinishCreateInstance runs,
			// because that step works on this object's handle. TransferLocalRef lets the wrapper
			// take over the local reference.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same descriptor and the same empty argument list
			// used to start it.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='HasAtLeastOneEmployeeInViewsetInMealBreakPolicy' and count(parameter)=0]"
		public static unsafe bool HasAtLeastOneEmployeeInViewsetInMealBreakPolicy {
			// The Register attribute sits on the getter because the Java member is a static method
			// with no arguments that returns boolean ("()Z"). Here it appears as a read-only
			// property.
			[Register ("HasAtLeastOneEmployeeInViewsetInMealBreakPolicy", "()Z", "")]
			get {
				const string __id = "HasAtLeastOneEmployeeInViewsetInMealBreakPolicy.()Z";
				// Each read is a new call into Java with no argument array. The result is never
				// cached, so two reads can differ if Java-side state changes between them.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='IsGeoTrakkerEnabled' and count(parameter)=0]"
		public static unsafe bool IsGeoTrakkerEnabled {
			// Same pattern as the property above: a no-argument boolean Java method exposed as a
			// read-only property and re-queried on every access.
			[Register ("IsGeoTrakkerEnabled", "()Z", "")]
			get {
				const string __id = "IsGeoTrakkerEnabled.()Z";
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='IsGeoTrakkerEngineRunning' and count(parameter)=0]"
		public static unsafe bool IsGeoTrakkerEngineRunning {
			[Register ("IsGeoTrakkerEngineRunning", "()Z", "")]
			get {
				const string __id = "IsGeoTrakkerEngineRunning.()Z";
				// The boolean comes back directly as a JNI value, so there is no local reference
				// to release and no try/finally.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='GetUnsentCrumbCount' and count(parameter)=0]"
		public static unsafe int UnsentCrumbCount {
			// The Java method is named GetUnsentCrumbCount, but the property drops the Get prefix.
			// To find the Java counterpart, search for the Register string, not the property name.
			[Register ("GetUnsentCrumbCount", "()I", "")]
			get {
				const string __id = "GetUnsentCrumbCount.()I";
				// "()I" returns a Java int, which maps onto a 32-bit C# int with no conversion and
				// no reference to free.
				var __rm = _members.StaticMethods.InvokeInt32Method (__id, null);
				return __rm;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='AddEmployee' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.EmployeeDetailsInfo']]"
		[Register ("AddEmployee", "(Lcom/mitato/mobile/dotnet/EmployeeDetailsInfo;)Z", "")]
		public static unsafe bool AddEmployee (global::Com.Mitato.Mobile.Dotnet.EmployeeDetailsInfo p0)
		{
			// The key names a static method that takes one EmployeeDetailsInfo object and returns
			// boolean. It must match the Java declaration exactly or the lookup fails when the
			// method is called.
			const string __id = "AddEmployee.(Lcom/mitato/mobile/dotnet/EmployeeDetailsInfo;)Z";
			try {
				var __a = stackalloc JniArgumentValue [1];
				// A null p0 is sent as a Java null (a zero handle). Otherwise the wrapper's
				// existing handle is passed, so no new reference is created and nothing needs
				// deleting afterwards.
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				// Keeps p0 reachable until the Java call has returned. Without it the wrapper
				// could be collected during the call and its handle released while Java still uses
				// it.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='AddRecentEntities' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.util.ArrayList&lt;java.lang.String&gt;']]"
		[Register ("AddRecentEntities", "(ILjava/util/ArrayList;)V", "")]
		public static unsafe void AddRecentEntities (int p0, global::System.Collections.Generic.IList<string>? p1)
		{
			const string __id = "AddRecentEntities.(ILjava/util/ArrayList;)V";
			// Obtains a local JNI reference for the list p1 that this method owns. It is created
			// before the try block and released in the finally block.
			IntPtr native_p1 = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (p1);
			try {
				var __a = stackalloc JniArgumentValue [2];
				// The int goes straight into the slot. Slot order must follow
				// "(ILjava/util/ArrayList;)V": the int first, then the list.
				__a [0] = new JniArgumentValue (p0);
				__a [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				// Releases the list reference, then keeps p1 alive up to this point. Both steps
				// run even if the Java call throws.
				JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='EmployeeViewsetIncludesEmployee' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("EmployeeViewsetIncludesEmployee", "(Ljava/lang/String;Ljava/lang/String;)Z", "")]
		public static unsafe bool EmployeeViewsetIncludesEmployee (string? p0, string? p1)
		{
			const string __id = "EmployeeViewsetIncludesEmployee.(Ljava/lang/String;Ljava/lang/String;)Z";
			// Each managed string becomes a Java string held by a local reference owned by this
			// method. The finally block below deletes both after the call.
			var native_p0 = JNIEnv.NewString (p0);
			var native_p1 = JNIEnv.NewString (p1);
			try {
				// stackalloc places the argument array on the stack, which is why the method is
				// marked unsafe. Its length equals the parameter count in the descriptor, here
				// two.
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				// Returns the boolean the Java method computes. Nothing here checks p0 or p1
				// before they are sent.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='EmployeeViewsetIncludesOthers' and count(parameter)=0]"
		[Register ("EmployeeViewsetIncludesOthers", "()Z", "")]
		public static unsafe bool EmployeeViewsetIncludesOthers ()
		{
			const string __id = "EmployeeViewsetIncludesOthers.()Z";
			// With no parameters, null is passed instead of an argument array, and there is
			// nothing to clean up.
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchAllCostCodes' and count(parameter)=0]"
		[Register ("FetchAllCostCodes", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchAllCostCodes ()
		{
			// "()Ljava/util/ArrayList;" means the Java method returns an ArrayList. The
			// CostCodeInfo element type is stated only on the managed side, through the generic
			// argument below.
			const string __id = "FetchAllCostCodes.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// FromJniHandle wraps the returned ArrayList as an IList of CostCodeInfo. With
			// TransferLocalRef it takes over the local reference, so this method does not delete
			// it.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchAllEmployees' and count(parameter)=0]"
		[Register ("FetchAllEmployees", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>? FetchAllEmployees ()
		{
			const string __id = "FetchAllEmployees.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Same shape as FetchAllCostCodes. Only the element wrapper type differs, and it is
			// expected to match the class of the objects in the Java list.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchAllEquipment' and count(parameter)=0]"
		[Register ("FetchAllEquipment", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>? FetchAllEquipment ()
		{
			// Takes no arguments and creates no references of its own, so, unlike the
			// string-taking fetches, it needs no try/finally.
			const string __id = "FetchAllEquipment.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchAllLocations' and count(parameter)=0]"
		[Register ("FetchAllLocations", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>? FetchAllLocations ()
		{
			const string __id = "FetchAllLocations.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// The Java call is synchronous on the calling thread. This method returns only after
			// Java has returned the list.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchCostCode", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/CostCodeDetailsInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.CostCodeDetailsInfo? FetchCostCode (string? p0)
		{
			// Returns one details object rather than a list. The return part of the descriptor
			// names the exact Java class that GetObject wraps below.
			const string __id = "FetchCostCode.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/CostCodeDetailsInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// GetObject wraps the returned reference as CostCodeDetailsInfo and takes it over
				// through TransferLocalRef. The nullable return type allows for a Java null
				// result.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.CostCodeDetailsInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the argument string is deleted here. The result reference was already
				// handed over to GetObject.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCodeGroups' and count(parameter)=0]"
		[Register ("FetchCostCodeGroups", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>? FetchCostCodeGroups ()
		{
			const string __id = "FetchCostCodeGroups.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// The group fetches all use GroupInfo as the element type. Which groups come back is
			// decided by the Java method called, not by the wrapper type.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCodeGroupsInViewset' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchCostCodeGroupsInViewset", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>? FetchCostCodeGroupsInViewset (string? p0)
		{
			const string __id = "FetchCostCodeGroupsInViewset.(Ljava/lang/String;)Ljava/util/ArrayList;";
			// p0 is sent to Java as a String with no check or change. Its meaning is set by the
			// Java method.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// The return expression is evaluated before the finally block runs, so the list is
				// wrapped while native_p0 still exists.
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCodesInGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchCostCodesInGroup", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchCostCodesInGroup (string? p0)
		{
			const string __id = "FetchCostCodesInGroup.(Ljava/lang/String;)Ljava/util/ArrayList;";
			// A single string argument follows the usual order: convert, place in slot 0, call,
			// then release in the finally block.
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// Elements are wrapped as CostCodeInfo, the same element type that
				// FetchAllCostCodes and the other cost-code list fetches use.
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCodesInGroupInViewset' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("FetchCostCodesInGroupInViewset", "(Ljava/lang/String;Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchCostCodesInGroupInViewset (string? p0, string? p1)
		{
			const string __id = "FetchCostCodesInGroupInViewset.(Ljava/lang/String;Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			var native_p1 = JNIEnv.NewString (p1);
			try {
				// Slot 0 gets p0 and slot 1 gets p1, matching the two String positions in the
				// descriptor. Both are strings, so swapping them would still pass the lookup but
				// send the values in the wrong order.
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both argument references are released whether the call returns normally or
				// throws.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchCostCodesInViewset' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchCostCodesInViewset", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchCostCodesInViewset (string? p0)
		{
			// Differs from FetchCostCodesInGroup only in the Java method name. The argument
			// handling and the result type are the same.
			const string __id = "FetchCostCodesInViewset.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEmployee' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchEmployee", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/EmployeeDetailsInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.EmployeeDetailsInfo? FetchEmployee (string? p0)
		{
			// Single-object fetch keyed by one string. The result is the details wrapper type that
			// AddEmployee also accepts as its argument.
			const string __id = "FetchEmployee.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/EmployeeDetailsInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// TransferLocalRef hands the returned reference to GetObject, which produces the
				// EmployeeDetailsInfo wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.EmployeeDetailsInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEmployeeGroups' and count(parameter)=0]"
		[Register ("FetchEmployeeGroups", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>? FetchEmployeeGroups ()
		{
			const string __id = "FetchEmployeeGroups.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Same group-list shape as FetchCostCodeGroups, called on a different Java method.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEmployeesClockedInWithMealBreak' and count(parameter)=0]"
		[Register ("FetchEmployeesClockedInWithMealBreak", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.KnownEventInfo>? FetchEmployeesClockedInWithMealBreak ()
		{
			// Returns events, not employees: elements are wrapped as KnownEventInfo, the type
			// FetchMostRecentEventForEmployee returns one at a time.
			const string __id = "FetchEmployeesClockedInWithMealBreak.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.KnownEventInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEmployeesInGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchEmployeesInGroup", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>? FetchEmployeesInGroup (string? p0)
		{
			const string __id = "FetchEmployeesInGroup.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// Elements are wrapped as EmployeeInfo, the lighter type also used by
				// FetchAllEmployees, not EmployeeDetailsInfo.
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEmployeesInViewset' and count(parameter)=0]"
		[Register ("FetchEmployeesInViewset", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>? FetchEmployeesInViewset ()
		{
			// Takes no argument, unlike FetchCostCodesInViewset. Nothing passed from the managed
			// side selects the viewset, so the result depends only on the Java method.
			const string __id = "FetchEmployeesInViewset.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEquipment' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchEquipment", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/EquipmentDetailsInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.EquipmentDetailsInfo? FetchEquipment (string? p0)
		{
			// Single-object fetch returning the equipment details wrapper, keyed by one string
			// argument.
			const string __id = "FetchEquipment.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/EquipmentDetailsInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// The returned reference goes to GetObject through TransferLocalRef. Only
				// native_p0 remains for the finally block to release.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.EquipmentDetailsInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEquipmentCount' and count(parameter)=0]"
		[Register ("FetchEquipmentCount", "()I", "")]
		public static unsafe int FetchEquipmentCount ()
		{
			// Exposed as a method, although UnsentCrumbCount wraps the same kind of no-argument,
			// int-returning Java method as a property.
			const string __id = "FetchEquipmentCount.()I";
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEquipmentGroups' and count(parameter)=0]"
		[Register ("FetchEquipmentGroups", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>? FetchEquipmentGroups ()
		{
			const string __id = "FetchEquipmentGroups.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Same group-list shape again. Only the Java method name in the key changes.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchEquipmentInGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchEquipmentInGroup", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>? FetchEquipmentInGroup (string? p0)
		{
			const string __id = "FetchEquipmentInGroup.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// Elements are wrapped as EquipmentInfo, matching FetchAllEquipment and
				// FetchRecentEquipment.
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchGroup", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/GroupInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.GroupInfo? FetchGroup (string? p0)
		{
			// Returns one GroupInfo, the same type that the group-list fetches use for their
			// elements.
			const string __id = "FetchGroup.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/GroupInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.GroupInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchLocation' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchLocation", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/LocationDetailsInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.LocationDetailsInfo? FetchLocation (string? p0)
		{
			// Single-object fetch returning the location details wrapper. UpdateLocationAddress
			// uses the same style of string arguments.
			const string __id = "FetchLocation.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/LocationDetailsInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.LocationDetailsInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchLocationCount' and count(parameter)=0]"
		[Register ("FetchLocationCount", "()I", "")]
		public static unsafe int FetchLocationCount ()
		{
			// An int count with no arguments. Like FetchEquipmentCount, it needs no conversion or
			// cleanup.
			const string __id = "FetchLocationCount.()I";
			var __rm = _members.StaticMethods.InvokeInt32Method (__id, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchLocationGroups' and count(parameter)=0]"
		[Register ("FetchLocationGroups", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>? FetchLocationGroups ()
		{
			const string __id = "FetchLocationGroups.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Location groups come back as GroupInfo elements, like the other group kinds.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.GroupInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchLocationsInGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchLocationsInGroup", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>? FetchLocationsInGroup (string? p0)
		{
			const string __id = "FetchLocationsInGroup.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// Elements are wrapped as LocationInfo, the same type as FetchAllLocations and
				// FetchRecentLocations.
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchMostRecentEventForEmployee' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchMostRecentEventForEmployee", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/KnownEventInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.KnownEventInfo? FetchMostRecentEventForEmployee (string? p0)
		{
			// One string argument, one KnownEventInfo result. The nullable return type allows for
			// a Java null.
			const string __id = "FetchMostRecentEventForEmployee.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/KnownEventInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// GetObject takes over the result reference. The argument reference is released in
				// the finally block.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.KnownEventInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentCostCodes' and count(parameter)=0]"
		[Register ("FetchRecentCostCodes", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchRecentCostCodes ()
		{
			const string __id = "FetchRecentCostCodes.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// A no-argument list fetch that needs no try/finally, because it creates no argument
			// references.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentCostCodesInViewset' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("FetchRecentCostCodesInViewset", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>? FetchRecentCostCodesInViewset (string? p0)
		{
			// The single string argument is converted and released in the same way as in
			// FetchCostCodesInViewset.
			const string __id = "FetchRecentCostCodesInViewset.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CostCodeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentEmployees' and count(parameter)=0]"
		[Register ("FetchRecentEmployees", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>? FetchRecentEmployees ()
		{
			const string __id = "FetchRecentEmployees.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Wraps the Java list as EmployeeInfo elements. The local reference passes to the
			// wrapper.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EmployeeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentEntities' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("FetchRecentEntities", "(I)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.RecentEntityInfo>? FetchRecentEntities (int p0)
		{
			// The int argument needs no conversion and no cleanup, so there is no try/finally. p0
			// is passed with no range check here.
			const string __id = "FetchRecentEntities.(I)Ljava/util/ArrayList;";
			var __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
			// Elements are wrapped as RecentEntityInfo. AddRecentEntities is the call that passes
			// an int together with a list of strings.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.RecentEntityInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentEquipment' and count(parameter)=0]"
		[Register ("FetchRecentEquipment", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>? FetchRecentEquipment ()
		{
			const string __id = "FetchRecentEquipment.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Same no-argument list shape, with EquipmentInfo elements.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.EquipmentInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchRecentLocations' and count(parameter)=0]"
		[Register ("FetchRecentLocations", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>? FetchRecentLocations ()
		{
			const string __id = "FetchRecentLocations.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Same no-argument list shape, with LocationInfo elements.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.LocationInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='FetchValueForDataTypeItem' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("FetchValueForDataTypeItem", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? FetchValueForDataTypeItem (string? p0, string? p1)
		{
			// Two String arguments and a String result:
			// "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;".
			const string __id = "FetchValueForDataTypeItem.(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;";
			var native_p0 = JNIEnv.NewString (p0);
			var native_p1 = JNIEnv.NewString (p1);
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// GetString turns the returned Java string into a managed string and releases its
				// local reference. The nullable return type allows for a Java null.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Both argument references are released after GetString has already run as part of
				// the return expression.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='GetCrewNameInViewset' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("GetCrewNameInViewset", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? GetCrewNameInViewset (string? p0)
		{
			// One String in and one String out. The argument is released in the finally block, and
			// the result is released by GetString.
			const string __id = "GetCrewNameInViewset.(Ljava/lang/String;)Ljava/lang/String;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='GetCrumbs' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.time.LocalDate']]"
		[Register ("GetCrumbs", "(Ljava/lang/String;Ljava/time/LocalDate;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.CrumbInfo>? GetCrumbs (string? p0, global::Java.Time.LocalDate? p1)
		{
			// Mixes the two ways of passing arguments: p0 is a new string reference, and p1 is an
			// existing Java LocalDate wrapper.
			const string __id = "GetCrumbs.(Ljava/lang/String;Ljava/time/LocalDate;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				// p1 is passed through its existing handle, or as a Java null when p1 is null. No
				// new reference is made, so it is kept alive below instead of deleted.
				__a [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.CrumbInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// Keeps the LocalDate wrapper, and with it its handle, alive until the Java call
				// has finished.
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='HandleSupportCode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("HandleSupportCode", "(Ljava/lang/String;)V", "")]
		public static unsafe void HandleSupportCode (string? p0)
		{
			// A void Java method, so nothing is returned. A Java exception from the call surfaces
			// as a managed exception after the finally block has released p0.
			const string __id = "HandleSupportCode.(Ljava/lang/String;)V";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// InvokeVoidMethod returns nothing, so the only result is whatever Java does as a
				// side effect.
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='LocationViewsetIncludesCostCode' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("LocationViewsetIncludesCostCode", "(Ljava/lang/String;Ljava/lang/String;)Z", "")]
		public static unsafe bool LocationViewsetIncludesCostCode (string? p0, string? p1)
		{
			// Two String arguments and a boolean result. The slot order follows the descriptor, p0
			// then p1.
			const string __id = "LocationViewsetIncludesCostCode.(Ljava/lang/String;Ljava/lang/String;)Z";
			var native_p0 = JNIEnv.NewString (p0);
			var native_p1 = JNIEnv.NewString (p1);
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				// Returns the boolean from Java directly. The string references are released
				// afterwards in the finally block.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='PerformClockFor' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String']]"
		[Register ("PerformClockFor", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V", "")]
		public static unsafe void PerformClockFor (global::AndroidX.Fragment.App.Fragment? p0, string? p1)
		{
			// The Fragment is an existing Java object wrapper, so only the string needs a new
			// local reference.
			const string __id = "PerformClockFor.(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V";
			var native_p1 = JNIEnv.NewString (p1);
			try {
				var __a = stackalloc JniArgumentValue [2];
				// A null Fragment reaches Java as a null object. Otherwise its handle is borrowed
				// for the call without being deleted.
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__a [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// The string reference is deleted, while the Fragment is only kept alive, because
				// this method did not create the Fragment's reference.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='PerformClockIn' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String']]"
		[Register ("PerformClockIn", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V", "")]
		public static unsafe void PerformClockIn (global::AndroidX.Fragment.App.Fragment? p0, string? p1)
		{
			// Handles its arguments exactly like PerformClockFor. The two keys differ only in the
			// method name.
			const string __id = "PerformClockIn.(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V";
			var native_p1 = JNIEnv.NewString (p1);
			try {
				var __a = stackalloc JniArgumentValue [2];
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__a [1] = new JniArgumentValue (native_p1);
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Same cleanup as PerformClockFor: delete the string reference and keep the
				// Fragment wrapper alive until the call ends.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='SendJobClockCollectionToSiteHub' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.util.Date'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='int']]"
		[Register ("SendJobClockCollectionToSiteHub", "(Ljava/lang/String;Ljava/util/Date;Ljava/lang/String;I)V", "")]
		public static unsafe void SendJobClockCollectionToSiteHub (string p0, global::Java.Util.Date p1, string p2, int p3)
		{
			// Four parameters in descriptor order: String, Date, String, int. The C# parameters
			// are not marked nullable, but p1 still gets a null check below.
			const string __id = "SendJobClockCollectionToSiteHub.(Ljava/lang/String;Ljava/util/Date;Ljava/lang/String;I)V";
			var native_p0 = JNIEnv.NewString (p0);
			var native_p2 = JNIEnv.NewString (p2);
			try {
				// Only slots 0 and 2 hold references that this method created. Slot 1 borrows the
				// Date's handle, and slot 3 carries the int by value.
				var __a = stackalloc JniArgumentValue [4];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__a [2] = new JniArgumentValue (native_p2);
				__a [3] = new JniArgumentValue (p3);
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				// Deletes the two string references in creation order, then keeps the Date wrapper
				// alive to the end of the call.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p2);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='ThereAreNonEmptyGroupsWithKind' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("ThereAreNonEmptyGroupsWithKind", "(I)Z", "")]
		public static unsafe bool ThereAreNonEmptyGroupsWithKind (int p0)
		{
			// p0 is sent as a Java int unchanged. Which values are accepted is up to the Java
			// method.
			const string __id = "ThereAreNonEmptyGroupsWithKind.(I)Z";
			var __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			// Boolean result with no references created, so there is no finally block.
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='UpdateLocationAddress' and count(parameter)=8 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.Double'] and parameter[8][@type='java.lang.Double']]"
		[Register ("UpdateLocationAddress", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Double;Ljava/lang/Double;)V", "")]
		public static unsafe void UpdateLocationAddress (string? p0, string? p1, string? p2, string? p3, string? p4, string? p5, global::Java.Lang.Double? p6, global::Java.Lang.Double? p7)
		{
			const string __id = "UpdateLocationAddress.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/Double;Ljava/lang/Double;)V";
			// Six strings become six local references before the try block opens. All six stay
			// valid until the finally block deletes them after the call.
			var native_p0 = JNIEnv.NewString (p0);
			var native_p1 = JNIEnv.NewString (p1);
			var native_p2 = JNIEnv.NewString (p2);
			var native_p3 = JNIEnv.NewString (p3);
			var native_p4 = JNIEnv.NewString (p4);
			var native_p5 = JNIEnv.NewString (p5);
			try {
				// Eight slots: six Strings, then two java.lang.Double objects. The Doubles are
				// boxed objects, not primitives, so a null p6 or p7 reaches Java as null rather
				// than 0.
				var __a = stackalloc JniArgumentValue [8];
				__a [0] = new JniArgumentValue (native_p0);
				__a [1] = new JniArgumentValue (native_p1);
				__a [2] = new JniArgumentValue (native_p2);
				__a [3] = new JniArgumentValue (native_p3);
				__a [4] = new JniArgumentValue (native_p4);
				__a [5] = new JniArgumentValue (native_p5);
				__a [6] = new JniArgumentValue ((p6 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p6).Handle);
				__a [7] = new JniArgumentValue ((p7 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p7).Handle);
				// All eight slots are filled in descriptor order before the single void call.
				_members.StaticMethods.InvokeVoidMethod (__id, __a);
			} finally {
				// Releases the six string references in the order they were created. This runs
				// even when the call throws.
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				JNIEnv.DeleteLocalRef (native_p3);
				JNIEnv.DeleteLocalRef (native_p4);
				JNIEnv.DeleteLocalRef (native_p5);
				// The two Double wrappers were only borrowed, so they are kept alive rather than
				// deleted.
				global::System.GC.KeepAlive (p6);
				global::System.GC.KeepAlive (p7);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='UserHasMealPolicy' and count(parameter)=0]"
		[Register ("UserHasMealPolicy", "()Z", "")]
		public static unsafe bool UserHasMealPolicy ()
		{
			// The overload without parameters. It and the string overload share the Java name and
			// differ only in descriptor.
			const string __id = "UserHasMealPolicy.()Z";
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, null);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='UserHasMealPolicy' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("UserHasMealPolicy", "(Ljava/lang/String;)Z", "")]
		public static unsafe bool UserHasMealPolicy (string? p0)
		{
			// Only the descriptor "(Ljava/lang/String;)Z" separates this key from the no-argument
			// overload's key. The lookup needs the full descriptor to pick the right Java method.
			const string __id = "UserHasMealPolicy.(Ljava/lang/String;)Z";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				// Returns the boolean for the given string. The argument reference is released in
				// the finally block.
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='addNewExpense' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.ExpenseInfo']]"
		[Register ("addNewExpense", "(Lcom/mitato/mobile/dotnet/ExpenseInfo;)Z", "")]
		public static unsafe bool AddNewExpense (global::Com.Mitato.Mobile.Dotnet.ExpenseInfo p0)
		{
			// The Java name starts with a lower-case letter. The key must use that exact spelling,
			// not the C# name AddNewExpense.
			const string __id = "addNewExpense.(Lcom/mitato/mobile/dotnet/ExpenseInfo;)Z";
			try {
				var __a = stackalloc JniArgumentValue [1];
				// A null p0 is sent as a Java null. Otherwise the ExpenseInfo wrapper's handle is
				// borrowed for the call.
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				// Keeps the ExpenseInfo wrapper alive until Java has returned.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='addNewFieldNote' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.FieldNoteInfo']]"
		[Register ("addNewFieldNote", "(Lcom/mitato/mobile/dotnet/FieldNoteInfo;)Z", "")]
		public static unsafe bool AddNewFieldNote (global::Com.Mitato.Mobile.Dotnet.FieldNoteInfo p0)
		{
			// Same single-object, boolean-result shape as addNewExpense, taking a FieldNoteInfo.
			// The lower-case Java name is kept in the key.
			const string __id = "addNewFieldNote.(Lcom/mitato/mobile/dotnet/FieldNoteInfo;)Z";
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				// Keeps the FieldNoteInfo wrapper reachable during the call.
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='compareNetworkTime' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("compareNetworkTime", "(I)Z", "")]
		public static unsafe bool CompareNetworkTime (int p0)
		{
			// Sends p0 as a Java int and returns the boolean from Java. No references are
			// involved, so there is no cleanup.
			const string __id = "compareNetworkTime.(I)Z";
			var __a = stackalloc JniArgumentValue [1];
			__a [0] = new JniArgumentValue (p0);
			var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
			return __rm;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='convertDateFromString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("convertDateFromString", "(Ljava/lang/String;)Ljava/util/Date;", "")]
		public static unsafe global::Java.Util.Date? ConvertDateFromString (string? p0)
		{
			// The string goes in as a new local reference, and a java.util.Date comes back.
			const string __id = "convertDateFromString.(Ljava/lang/String;)Ljava/util/Date;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// The result is wrapped as Java.Util.Date, a Java object wrapper, not a managed
				// DateTime.
				return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='deleteUnsentExpense' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("deleteUnsentExpense", "(Ljava/lang/String;)Z", "")]
		public static unsafe bool DeleteUnsentExpense (string? p0)
		{
			// One String argument and a boolean result. The lower-case Java name is kept in the
			// key.
			const string __id = "deleteUnsentExpense.(Ljava/lang/String;)Z";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchExpense' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fetchExpense", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/ExpenseInfo;", "")]
		public static unsafe global::Com.Mitato.Mobile.Dotnet.ExpenseInfo? FetchExpense (string? p0)
		{
			// Single-object fetch returning ExpenseInfo, the same type that addNewExpense and
			// updateUnsentExpense accept.
			const string __id = "fetchExpense.(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/ExpenseInfo;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// GetObject takes over the returned reference. A Java null is allowed by the
				// nullable return type.
				return global::Java.Lang.Object.GetObject<global::Com.Mitato.Mobile.Dotnet.ExpenseInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchExpenseTypes' and count(parameter)=0]"
		[Register ("fetchExpenseTypes", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.ExpenseTypeInfo>? FetchExpenseTypes ()
		{
			const string __id = "fetchExpenseTypes.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Elements are wrapped as ExpenseTypeInfo, and the local reference passes to the list
			// wrapper.
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.ExpenseTypeInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchExpenses' and count(parameter)=0]"
		[Register ("fetchExpenses", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.ExpenseInfo>? FetchExpenses ()
		{
			// A no-argument list fetch whose elements are ExpenseInfo wrappers.
			const string __id = "fetchExpenses.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.ExpenseInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchFieldNotes' and count(parameter)=0]"
		[Register ("fetchFieldNotes", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.FieldNoteInfo>? FetchFieldNotes ()
		{
			// A no-argument list fetch whose elements are FieldNoteInfo wrappers.
			const string __id = "fetchFieldNotes.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.FieldNoteInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchGuidsWithActiveAssignments' and count(parameter)=0]"
		[Register ("fetchGuidsWithActiveAssignments", "()Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<string>? FetchGuidsWithActiveAssignments ()
		{
			const string __id = "fetchGuidsWithActiveAssignments.()Ljava/util/ArrayList;";
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// The list holds Java Strings, so it is wrapped as JavaList<string> and its elements
			// are read as managed strings.
			return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='fetchKeytabsForEmployee' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fetchKeytabsForEmployee", "(Ljava/lang/String;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.KeytabInfo>? FetchKeytabsForEmployee (string? p0)
		{
			// One String argument and a list of KeytabInfo elements. The argument is released in
			// the finally block.
			const string __id = "fetchKeytabsForEmployee.(Ljava/lang/String;)Ljava/util/ArrayList;";
			var native_p0 = JNIEnv.NewString (p0);
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue (native_p0);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				return global::Android.Runtime.JavaList<global::Com.Mitato.Mobile.Dotnet.KeytabInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='formatRoundTripDate' and count(parameter)=1 and parameter[1][@type='java.util.Date']]"
		[Register ("formatRoundTripDate", "(Ljava/util/Date;)Ljava/lang/String;", "")]
		public static unsafe string? FormatRoundTripDate (global::Java.Util.Date? p0)
		{
			// Takes a java.util.Date wrapper and returns a String. No new reference is created for
			// the argument.
			const string __id = "formatRoundTripDate.(Ljava/util/Date;)Ljava/lang/String;";
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __a);
				// GetString releases the returned reference. The finally block only has to keep p0
				// alive.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='DNDataService']/method[@name='updateUnsentExpense' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.ExpenseInfo']]"
		[Register ("updateUnsentExpense", "(Lcom/mitato/mobile/dotnet/ExpenseInfo;)Z", "")]
		public static unsafe bool UpdateUnsentExpense (global::Com.Mitato.Mobile.Dotnet.ExpenseInfo p0)
		{
			// Same shape as addNewExpense. Both send an ExpenseInfo and return the boolean from
			// Java.
			const string __id = "updateUnsentExpense.(Lcom/mitato/mobile/dotnet/ExpenseInfo;)Z";
			try {
				var __a = stackalloc JniArgumentValue [1];
				__a [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeBooleanMethod (__id, __a);
				return __rm;
			} finally {
				// Keeps the ExpenseInfo wrapper alive until the update call returns.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
