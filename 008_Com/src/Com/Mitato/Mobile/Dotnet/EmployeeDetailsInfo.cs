/*
 * Gives managed code read and write access to a Java object whose public fields hold an employee
 * record. There are mostly strings, plus an int LanguageId, a boolean IsActive and a boxed
 * java.lang.Double Wage. Each property turns into a JNI field get or set on the current Java
 * object, keyed by "FieldName.descriptor" through the static _members table that all instances
 * share. Nothing is cached on the managed side, so every read copies the current Java value and
 * every write goes straight to the Java field. String and Double setters create a short-lived
 * local reference, store it, and delete it in a finally block. New objects come from the
 * parameterless constructor; existing Java objects are wrapped through the protected one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Mitato.Mobile.Dotnet
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/EmployeeDetailsInfo", DoNotGenerateAcw=true)]
	public class EmployeeDetailsInfo : global::Java.Lang.Object
	{
		/// <summary>
		/// Shared by all instances. It holds the JNI class for
		/// com/mitato/mobile/dotnet/EmployeeDetailsInfo and resolves each field from the key string
		/// passed in by the accessors below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/mitato/mobile/dotnet/EmployeeDetailsInfo", typeof (EmployeeDetailsInfo));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Id']"
		[Register ("Id")]
		public string? Id {
			get {
				const string __id = "Id.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// GetString copies the Java String into a new managed string. TransferLocalRef
				// releases the local reference that GetObjectValue returned, so no DeleteLocalRef
				// is needed in getters.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Id.Ljava/lang/String;";
				// NewString creates a Java String and a local reference to it. Once SetValue
				// stores it, the Java field keeps the object alive on its own, so the local
				// reference can go.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					// Deleting in finally stops local references from piling up when many fields
					// are set in one native frame, and it still runs if SetValue throws.
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='FirstName']"
		[Register ("FirstName")]
		public string? FirstName {
			get {
				// Same read and write pattern as Id. Only the key differs, and the getter and
				// setter must use the identical key or they would touch different fields.
				const string __id = "FirstName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "FirstName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='MiddleName']"
		[Register ("MiddleName")]
		public string? MiddleName {
			get {
				const string __id = "MiddleName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Each get returns a fresh managed copy, so changing that string does not change
				// the Java field. Assign through the setter to update it.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "MiddleName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='LastName']"
		[Register ("LastName")]
		public string? LastName {
			get {
				const string __id = "LastName.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "LastName.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Suffix']"
		[Register ("Suffix")]
		public string? Suffix {
			get {
				// The key splits at the first dot into the field name Suffix and the descriptor
				// Ljava/lang/String;. A mistake in either part makes the field lookup fail at run
				// time, not at compile time.
				const string __id = "Suffix.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Suffix.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='HomePhone']"
		[Register ("HomePhone")]
		public string? HomePhone {
			get {
				// No formatting is applied: the characters held by the Java field come back
				// unchanged in the managed string.
				const string __id = "HomePhone.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "HomePhone.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='MobilePhone']"
		[Register ("MobilePhone")]
		public string? MobilePhone {
			get {
				const string __id = "MobilePhone.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "MobilePhone.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Email']"
		[Register ("Email")]
		public string? Email {
			get {
				const string __id = "Email.Ljava/lang/String;";
				// Every read crosses into Java and copies the string again. Code that needs the
				// value several times can keep the returned string instead of reading the property
				// repeatedly.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Email.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Address1']"
		[Register ("Address1")]
		public string? Address1 {
			get {
				const string __id = "Address1.Ljava/lang/String;";
				// Address1 and Address2 are separate Java fields with separate keys. Setting one
				// leaves the other untouched.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Address1.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Address2']"
		[Register ("Address2")]
		public string? Address2 {
			get {
				const string __id = "Address2.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Address2.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='City']"
		[Register ("City")]
		public string? City {
			get {
				const string __id = "City.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "City.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='State']"
		[Register ("State")]
		public string? State {
			get {
				const string __id = "State.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "State.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Zip']"
		[Register ("Zip")]
		public string? Zip {
			get {
				const string __id = "Zip.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Zip.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='BirthDate']"
		[Register ("BirthDate")]
		public string? BirthDate {
			get {
				// Held as a Java String. No date parsing or format checking happens in either
				// direction here.
				const string __id = "BirthDate.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "BirthDate.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='HireDate']"
		[Register ("HireDate")]
		public string? HireDate {
			get {
				// Also a plain string, like BirthDate, with no date conversion.
				const string __id = "HireDate.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "HireDate.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='IsActive']"
		[Register ("IsActive")]
		public bool IsActive {
			get {
				// Z is the JNI descriptor for boolean. The value is copied directly through
				// GetBooleanValue and the bool SetValue overload, with no reference to create or
				// delete.
				const string __id = "IsActive.Z";
				return _members.InstanceFields.GetBooleanValue (__id, this);
			}
			set {
				const string __id = "IsActive.Z";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Notes']"
		[Register ("Notes")]
		public string? Notes {
			get {
				const string __id = "Notes.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Notes.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='LanguageId']"
		[Register ("LanguageId")]
		public int LanguageId {
			get {
				const string __id = "LanguageId.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "LanguageId.I";
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Pin']"
		[Register ("Pin")]
		public string? Pin {
			get {
				// A Java String rather than a number, so characters such as leading zeros are kept
				// exactly as set.
				const string __id = "Pin.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Pin.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='PhotoData']"
		[Register ("PhotoData")]
		public string? PhotoData {
			get {
				// Whatever text the field holds is copied whole on each read, so large content
				// costs a full copy every time the property is read.
				const string __id = "PhotoData.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "PhotoData.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='PhotoPath']"
		[Register ("PhotoPath")]
		public string? PhotoPath {
			get {
				// Only the string is stored. This accessor opens and checks no file.
				const string __id = "PhotoPath.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "PhotoPath.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Number']"
		[Register ("Number")]
		public string? Number {
			get {
				const string __id = "Number.Ljava/lang/String;";
				// The descriptor Ljava/lang/String; makes this a string field, not a numeric one.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Number.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Wage']"
		[Register ("Wage")]
		public global::Java.Lang.Double? Wage {
			get {
				// Unlike the string fields, Wage is a boxed java.lang.Double. The getter returns
				// that wrapper object, and callers read the number from it.
				const string __id = "Wage.Ljava/lang/Double;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Wage.Ljava/lang/Double;";
				// The boxed Double gets its own local reference for the store. As with the
				// strings, that reference is deleted after the field is set.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='Comments']"
		[Register ("Comments")]
		public string? Comments {
			get {
				const string __id = "Comments.Ljava/lang/String;";
				// Comments and Notes are distinct Java fields with different keys.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "Comments.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='EntryMethod']"
		[Register ("EntryMethod")]
		public string? EntryMethod {
			get {
				// A free string. This class does not limit what values it may hold.
				const string __id = "EntryMethod.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "EntryMethod.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='DefaultLocationGuid']"
		[Register ("DefaultLocationGuid")]
		public string? DefaultLocationGuid {
			get {
				// Kept as a string. Neither this property nor DefaultCostCodeGuid parses or
				// validates the text, so any value the Java side holds comes back unchanged.
				const string __id = "DefaultLocationGuid.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "DefaultLocationGuid.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/field[@name='DefaultCostCodeGuid']"
		[Register ("DefaultCostCodeGuid")]
		public string? DefaultCostCodeGuid {
			get {
				const string __id = "DefaultCostCodeGuid.Ljava/lang/String;";
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "DefaultCostCodeGuid.Ljava/lang/String;";
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// The raw JNI class handle from _members, for code in this assembly that needs the class
		/// reference directly.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returns the shared static table, so every instance resolves fields through the same
		/// lookups.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
			// which managed type this binding stands for. Both are taken from _members.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists instead of creating one. The transfer value says
		/// whether the wrapper takes over the given reference.
		/// </summary>
		protected EmployeeDetailsInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.mitato.mobile.dotnet']/class[@name='EmployeeDetailsInfo']/constructor[@name='EmployeeDetailsInfo' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe EmployeeDetailsInfo () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If base construction already attached a Java object, making a second one would
			// orphan the first, so the constructor returns here.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// The runtime type is passed so that a managed subclass is allocated as its own Java
			// type. The Java constructor has not run yet.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Binding the handle before FinishCreateInstance means the Java ()V constructor
			// already sees this wrapper as the object's managed peer while it runs.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
