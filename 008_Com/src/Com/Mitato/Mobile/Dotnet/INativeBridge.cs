/*
 * Exposes a Java interface to .NET for Android code, so that managed code can call a Java-side
 * object through typed C# members. Each member carries a Register attribute with three parts: the
 * Java method name, its JNI type signature, and a connector handler on INativeBridgeInvoker in the
 * Mobile.Android.Native assembly. The runtime uses the name and signature to look up the Java
 * method. It uses the connector when a managed class implements the interface and Java has to call
 * back into it. The members cover several areas: read-only state properties, fragment and screen
 * updates, paired updater add and commit calls, localization overloads, employee and site state
 * transfer, session sync, and event tracking. Nothing in the interface enforces a call order, so
 * any sequencing such as add before commit is left to callers and implementations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Mitato.Mobile.Dotnet {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']"
	[global::Android.Runtime.Register ("com/mitato/mobile/dotnet/INativeBridge", "", "Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker")]
	public interface INativeBridge : global::Android.Runtime.IJavaObject {
		/// <summary>
		/// The Java method is getBuildType with signature ()Ljava/lang/String;, meaning it takes no
		/// arguments and returns a java.lang.String, which the binding surfaces as a .NET string.
		/// Only a getter is declared, so managed code can read the value but has no way to set it
		/// through this interface. The name and the signature must both match the Java method
		/// exactly. If either one differs, the method lookup fails at runtime rather than at
		/// compile time.
		/// </summary>
		string BuildType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='getBuildType' and count(parameter)=0]"
			[Register ("getBuildType", "()Ljava/lang/String;", "GetGetBuildTypeHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
			get;
		}

		/// <summary>
		/// This maps to the Java method hasJobClockLE, whose signature ()Z means no arguments and a
		/// JNI boolean return, exposed here as a C# bool. The Java "has" prefix becomes a get-only
		/// property rather than a method. The connector name GetHasJobClockLEHandler is what a
		/// managed implementation of this interface uses to receive the call from Java.
		/// </summary>
		bool HasJobClockLE {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='hasJobClockLE' and count(parameter)=0]"
			[Register ("hasJobClockLE", "()Z", "GetHasJobClockLEHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
			get;
		}

		/// <summary>
		/// This maps to hasUnsentSessions with signature ()Z, returning a bool. Other members of
		/// this interface also deal with sessions: GetUnsentSessionXml, SetSessionsSent and
		/// RemoveSyncedSessions. This property does not tie them together, so whether it changes
		/// after those calls depends entirely on the Java implementation.
		/// </summary>
		bool HasUnsentSessions {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='hasUnsentSessions' and count(parameter)=0]"
			[Register ("hasUnsentSessions", "()Z", "GetHasUnsentSessionsHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
			get;
		}

		/// <summary>
		/// This maps to getLibraryVersion with signature ()Ljava/lang/String;, read as a .NET
		/// string through a get-only property. Like BuildType, the value is fetched from the Java
		/// object across JNI each time the property is read; it is not held in a managed field.
		/// </summary>
		string LibraryVersion {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='getLibraryVersion' and count(parameter)=0]"
			[Register ("getLibraryVersion", "()Ljava/lang/String;", "GetGetLibraryVersionHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
			get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='clockForFragmentSetClockedInStateForOthers' and count(parameter)=5 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("clockForFragmentSetClockedInStateForOthers", "(Landroidx/fragment/app/Fragment;IIII)V", "GetClockForFragmentSetClockedInStateForOthers_Landroidx_fragment_app_Fragment_IIIIHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void ClockForFragmentSetClockedInStateForOthers (global::AndroidX.Fragment.App.Fragment? p0, int p1, int p2, int p3, int p4);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='clockForFragmentSetSyncState' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.util.Date']]"
		[Register ("clockForFragmentSetSyncState", "(Landroidx/fragment/app/Fragment;Ljava/util/Date;)V", "GetClockForFragmentSetSyncState_Landroidx_fragment_app_Fragment_Ljava_util_Date_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void ClockForFragmentSetSyncState (global::AndroidX.Fragment.App.Fragment? p0, global::Java.Util.Date? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='createScreen' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='androidx.fragment.app.Fragment']]"
		[Register ("createScreen", "(Ljava/lang/String;Landroidx/fragment/app/Fragment;)Landroidx/fragment/app/Fragment;", "GetCreateScreen_Ljava_lang_String_Landroidx_fragment_app_Fragment_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		global::AndroidX.Fragment.App.Fragment CreateScreen (string? p0, global::AndroidX.Fragment.App.Fragment? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='durationSinceTime' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("durationSinceTime", "(Ljava/lang/String;)Ljava/lang/String;", "GetDurationSinceTime_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string DurationSinceTime (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='friendlyDate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("friendlyDate", "(Ljava/lang/String;)Ljava/lang/String;", "GetFriendlyDate_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string FriendlyDate (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='getUnsentSessionXml' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("getUnsentSessionXml", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetGetUnsentSessionXml_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string GetUnsentSessionXml (string? p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='identityFragmentGetJobClockSerial' and count(parameter)=1 and parameter[1][@type='androidx.fragment.app.Fragment']]"
		[Register ("identityFragmentGetJobClockSerial", "(Landroidx/fragment/app/Fragment;)Ljava/lang/String;", "GetIdentityFragmentGetJobClockSerial_Landroidx_fragment_app_Fragment_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string IdentityFragmentGetJobClockSerial (global::AndroidX.Fragment.App.Fragment? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='identityFragmentSetIdentityMessage' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String']]"
		[Register ("identityFragmentSetIdentityMessage", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V", "GetIdentityFragmentSetIdentityMessage_Landroidx_fragment_app_Fragment_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void IdentityFragmentSetIdentityMessage (global::AndroidX.Fragment.App.Fragment? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='identityFragmentSetIsAssignVisible' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='boolean']]"
		[Register ("identityFragmentSetIsAssignVisible", "(Landroidx/fragment/app/Fragment;Z)V", "GetIdentityFragmentSetIsAssignVisible_Landroidx_fragment_app_Fragment_ZHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void IdentityFragmentSetIsAssignVisible (global::AndroidX.Fragment.App.Fragment? p0, bool p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='initJobClocksUpdater' and count(parameter)=0]"
		[Register ("initJobClocksUpdater", "()V", "GetInitJobClocksUpdaterHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void InitJobClocksUpdater ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='initKeytabSetUpdater' and count(parameter)=0]"
		[Register ("initKeytabSetUpdater", "()V", "GetInitKeytabSetUpdaterHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void InitKeytabSetUpdater ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='invokeViewModelScreenDismissed' and count(parameter)=3 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("invokeViewModelScreenDismissed", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;Ljava/lang/String;)V", "GetInvokeViewModelScreenDismissed_Landroidx_fragment_app_Fragment_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void InvokeViewModelScreenDismissed (global::AndroidX.Fragment.App.Fragment? p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='jobClocksUpdaterAdd' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("jobClocksUpdaterAdd", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetJobClocksUpdaterAdd_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void JobClocksUpdaterAdd (string? p0, string? p1, string? p2, string? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='jobClocksUpdaterCommit' and count(parameter)=0]"
		[Register ("jobClocksUpdaterCommit", "()V", "GetJobClocksUpdaterCommitHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void JobClocksUpdaterCommit ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='keytabSetUpdaterAdd' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
		[Register ("keytabSetUpdaterAdd", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetKeytabSetUpdaterAdd_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void KeytabSetUpdaterAdd (string? p0, string? p1, string? p2, string? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='keytabSetUpdaterCommit' and count(parameter)=0]"
		[Register ("keytabSetUpdaterCommit", "()V", "GetKeytabSetUpdaterCommitHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void KeytabSetUpdaterCommit ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='localize' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("localize", "(Ljava/lang/String;)Ljava/lang/String;", "GetLocalize_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string Localize (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='localize' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("localize", "(Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetLocalize_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string Localize (string? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='localize' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("localize", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)Ljava/lang/String;", "GetLocalize_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string Localize (string? p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='mealBreakNotifierHandleUserClockEvent' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.MealBreakNotificationInfo']]"
		[Register ("mealBreakNotifierHandleUserClockEvent", "(Lcom/mitato/mobile/dotnet/MealBreakNotificationInfo;)V", "GetMealBreakNotifierHandleUserClockEvent_Lcom_mitato_mobile_dotnet_MealBreakNotificationInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void MealBreakNotifierHandleUserClockEvent (global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='mealBreakNotifierHandleUserLogIn' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.MealBreakNotificationInfo']]"
		[Register ("mealBreakNotifierHandleUserLogIn", "(Lcom/mitato/mobile/dotnet/MealBreakNotificationInfo;)V", "GetMealBreakNotifierHandleUserLogIn_Lcom_mitato_mobile_dotnet_MealBreakNotificationInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void MealBreakNotifierHandleUserLogIn (global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='mealBreakNotifierHandleUserLogOut' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.MealBreakNotificationInfo']]"
		[Register ("mealBreakNotifierHandleUserLogOut", "(Lcom/mitato/mobile/dotnet/MealBreakNotificationInfo;)V", "GetMealBreakNotifierHandleUserLogOut_Lcom_mitato_mobile_dotnet_MealBreakNotificationInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void MealBreakNotifierHandleUserLogOut (global::Com.Mitato.Mobile.Dotnet.MealBreakNotificationInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='moveFragmentSetConfirmMessage' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String']]"
		[Register ("moveFragmentSetConfirmMessage", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;)V", "GetMoveFragmentSetConfirmMessage_Landroidx_fragment_app_Fragment_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void MoveFragmentSetConfirmMessage (global::AndroidX.Fragment.App.Fragment? p0, string? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='preciseTimeWithDate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("preciseTimeWithDate", "(Ljava/lang/String;)Ljava/lang/String;", "GetPreciseTimeWithDate_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string PreciseTimeWithDate (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='presentBlazorComponent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='androidx.fragment.app.FragmentActivity']]"
		[Register ("presentBlazorComponent", "(Ljava/lang/String;Landroidx/fragment/app/FragmentActivity;)V", "GetPresentBlazorComponent_Ljava_lang_String_Landroidx_fragment_app_FragmentActivity_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PresentBlazorComponent (string? p0, global::AndroidX.Fragment.App.FragmentActivity? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pullEmployeeState' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("pullEmployeeState", "(Ljava/lang/String;)Lcom/mitato/mobile/dotnet/EmployeeState;", "GetPullEmployeeState_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		global::Com.Mitato.Mobile.Dotnet.EmployeeState PullEmployeeState (string? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pullEmployeesState' and count(parameter)=0]"
		[Register ("pullEmployeesState", "()Ljava/util/ArrayList;", "GetPullEmployeesStateHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		global::System.Collections.Generic.IList<global::Com.Mitato.Mobile.Dotnet.EmployeeState>? PullEmployeesState ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushCreatedCostCode' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.CostCodeDetailsInfo']]"
		[Register ("pushCreatedCostCode", "(Lcom/mitato/mobile/dotnet/CostCodeDetailsInfo;)V", "GetPushCreatedCostCode_Lcom_mitato_mobile_dotnet_CostCodeDetailsInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushCreatedCostCode (global::Com.Mitato.Mobile.Dotnet.CostCodeDetailsInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushCreatedEmployee' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.EmployeeDetailsInfo']]"
		[Register ("pushCreatedEmployee", "(Lcom/mitato/mobile/dotnet/EmployeeDetailsInfo;)V", "GetPushCreatedEmployee_Lcom_mitato_mobile_dotnet_EmployeeDetailsInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushCreatedEmployee (global::Com.Mitato.Mobile.Dotnet.EmployeeDetailsInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushCreatedEquipment' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.EquipmentDetailsInfo']]"
		[Register ("pushCreatedEquipment", "(Lcom/mitato/mobile/dotnet/EquipmentDetailsInfo;)V", "GetPushCreatedEquipment_Lcom_mitato_mobile_dotnet_EquipmentDetailsInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushCreatedEquipment (global::Com.Mitato.Mobile.Dotnet.EquipmentDetailsInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushCreatedLocation' and count(parameter)=1 and parameter[1][@type='com.mitato.mobile.dotnet.LocationDetailsInfo']]"
		[Register ("pushCreatedLocation", "(Lcom/mitato/mobile/dotnet/LocationDetailsInfo;)V", "GetPushCreatedLocation_Lcom_mitato_mobile_dotnet_LocationDetailsInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushCreatedLocation (global::Com.Mitato.Mobile.Dotnet.LocationDetailsInfo? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushTokenServiceHandleUserLogIn' and count(parameter)=0]"
		[Register ("pushTokenServiceHandleUserLogIn", "()V", "GetPushTokenServiceHandleUserLogInHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushTokenServiceHandleUserLogIn ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='pushTokenServiceHandleUserLogOut' and count(parameter)=0]"
		[Register ("pushTokenServiceHandleUserLogOut", "()V", "GetPushTokenServiceHandleUserLogOutHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PushTokenServiceHandleUserLogOut ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='putEmployeeState' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("putEmployeeState", "(Landroid/os/Bundle;)V", "GetPutEmployeeState_Landroid_os_Bundle_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PutEmployeeState (global::Android.OS.Bundle? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='putEmployeeStateBatch' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList&lt;android.os.Bundle&gt;']]"
		[Register ("putEmployeeStateBatch", "(Ljava/util/ArrayList;)V", "GetPutEmployeeStateBatch_Ljava_util_ArrayList_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PutEmployeeStateBatch (global::System.Collections.Generic.IList<global::Android.OS.Bundle>? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='putSiteHub' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("putSiteHub", "(Landroid/os/Bundle;)V", "GetPutSiteHub_Landroid_os_Bundle_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PutSiteHub (global::Android.OS.Bundle? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='putSiteHubBatch' and count(parameter)=1 and parameter[1][@type='java.util.ArrayList&lt;android.os.Bundle&gt;']]"
		[Register ("putSiteHubBatch", "(Ljava/util/ArrayList;)V", "GetPutSiteHubBatch_Ljava_util_ArrayList_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void PutSiteHubBatch (global::System.Collections.Generic.IList<global::Android.OS.Bundle>? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='recreateLocalization' and count(parameter)=0]"
		[Register ("recreateLocalization", "()V", "GetRecreateLocalizationHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void RecreateLocalization ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='removeSyncedSessions' and count(parameter)=0]"
		[Register ("removeSyncedSessions", "()V", "GetRemoveSyncedSessionsHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void RemoveSyncedSessions ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='sendTraces' and count(parameter)=0]"
		[Register ("sendTraces", "()V", "GetSendTracesHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void SendTraces ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='setDebugLevel' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setDebugLevel", "(Z)V", "GetSetDebugLevel_ZHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void SetDebugLevel (bool p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='setSessionsSent' and count(parameter)=0]"
		[Register ("setSessionsSent", "()V", "GetSetSessionsSentHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void SetSessionsSent ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='signInFragmentShowError' and count(parameter)=1 and parameter[1][@type='androidx.fragment.app.Fragment']]"
		[Register ("signInFragmentShowError", "(Landroidx/fragment/app/Fragment;)V", "GetSignInFragmentShowError_Landroidx_fragment_app_Fragment_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void SignInFragmentShowError (global::AndroidX.Fragment.App.Fragment? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='timeClockFragmentSetClockedInState' and count(parameter)=6 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.Date'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String']]"
		[Register ("timeClockFragmentSetClockedInState", "(Landroidx/fragment/app/Fragment;Ljava/lang/String;Ljava/util/Date;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetTimeClockFragmentSetClockedInState_Landroidx_fragment_app_Fragment_Ljava_lang_String_Ljava_util_Date_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void TimeClockFragmentSetClockedInState (global::AndroidX.Fragment.App.Fragment? p0, string? p1, global::Java.Util.Date? p2, string? p3, string? p4, string? p5);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='timeClockFragmentSetClockedInStateForOthers' and count(parameter)=4 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("timeClockFragmentSetClockedInStateForOthers", "(Landroidx/fragment/app/Fragment;III)V", "GetTimeClockFragmentSetClockedInStateForOthers_Landroidx_fragment_app_Fragment_IIIHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void TimeClockFragmentSetClockedInStateForOthers (global::AndroidX.Fragment.App.Fragment? p0, int p1, int p2, int p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='timeClockFragmentSetMealBreakInfo' and count(parameter)=2 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='com.mitato.mobile.dotnet.MealBreakInfo']]"
		[Register ("timeClockFragmentSetMealBreakInfo", "(Landroidx/fragment/app/Fragment;Lcom/mitato/mobile/dotnet/MealBreakInfo;)V", "GetTimeClockFragmentSetMealBreakInfo_Landroidx_fragment_app_Fragment_Lcom_mitato_mobile_dotnet_MealBreakInfo_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void TimeClockFragmentSetMealBreakInfo (global::AndroidX.Fragment.App.Fragment? p0, global::Com.Mitato.Mobile.Dotnet.MealBreakInfo? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='timeClockFragmentSetSyncState' and count(parameter)=3 and parameter[1][@type='androidx.fragment.app.Fragment'] and parameter[2][@type='boolean'] and parameter[3][@type='java.util.Date']]"
		[Register ("timeClockFragmentSetSyncState", "(Landroidx/fragment/app/Fragment;ZLjava/util/Date;)V", "GetTimeClockFragmentSetSyncState_Landroidx_fragment_app_Fragment_ZLjava_util_Date_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void TimeClockFragmentSetSyncState (global::AndroidX.Fragment.App.Fragment? p0, bool p1, global::Java.Util.Date? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='trackEvent' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("trackEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetTrackEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void TrackEvent (string? p0, string? p1, string? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='updateCompanyName' and count(parameter)=0]"
		[Register ("updateCompanyName", "()V", "GetUpdateCompanyNameHandler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void UpdateCompanyName ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='viewModelBackPressed' and count(parameter)=1 and parameter[1][@type='androidx.fragment.app.Fragment']]"
		[Register ("viewModelBackPressed", "(Landroidx/fragment/app/Fragment;)V", "GetViewModelBackPressed_Landroidx_fragment_app_Fragment_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		void ViewModelBackPressed (global::AndroidX.Fragment.App.Fragment? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.mitato.mobile.dotnet']/interface[@name='INativeBridge']/method[@name='viewModelGetId' and count(parameter)=1 and parameter[1][@type='androidx.fragment.app.Fragment']]"
		[Register ("viewModelGetId", "(Landroidx/fragment/app/Fragment;)Ljava/lang/String;", "GetViewModelGetId_Landroidx_fragment_app_Fragment_Handler:Com.Mitato.Mobile.Dotnet.INativeBridgeInvoker, Mobile.Android.Native")]
		string ViewModelGetId (global::AndroidX.Fragment.App.Fragment? p0);
	}
}
