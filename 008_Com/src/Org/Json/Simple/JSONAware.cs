using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Org.Json.Simple {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.json.simple']/interface[@name='JSONAware']"
	[global::Android.Runtime.Register ("org/json/simple/JSONAware", "", "Org.Json.Simple.IJSONAwareInvoker")]
	public interface IJSONAware : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple']/interface[@name='JSONAware']/method[@name='toJSONString' and count(parameter)=0]"
		[Register ("toJSONString", "()Ljava/lang/String;", "GetToJSONStringHandler:Org.Json.Simple.IJSONAwareInvoker, Mobile.Android.Native")]
		string ToJSONString ();
	}
}
