using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Org.Json.Simple {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.json.simple']/interface[@name='JSONStreamAware']"
	[global::Android.Runtime.Register ("org/json/simple/JSONStreamAware", "", "Org.Json.Simple.IJSONStreamAwareInvoker")]
	public interface IJSONStreamAware : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple']/interface[@name='JSONStreamAware']/method[@name='writeJSONString' and count(parameter)=1 and parameter[1][@type='java.io.Writer']]"
		[Register ("writeJSONString", "(Ljava/io/Writer;)V", "GetWriteJSONString_Ljava_io_Writer_Handler:Org.Json.Simple.IJSONStreamAwareInvoker, Mobile.Android.Native")]
		void WriteJSONString (global::Java.IO.Writer? p0);
	}
}
