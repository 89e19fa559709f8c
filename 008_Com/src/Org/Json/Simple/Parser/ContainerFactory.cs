using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Org.Json.Simple.Parser {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContainerFactory']"
	[global::Android.Runtime.Register ("org/json/simple/parser/ContainerFactory", "", "Org.Json.Simple.Parser.IContainerFactoryInvoker")]
	public interface IContainerFactory : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContainerFactory']/method[@name='creatArrayContainer' and count(parameter)=0]"
		[Register ("creatArrayContainer", "()Ljava/util/List;", "GetCreatArrayContainerHandler:Org.Json.Simple.Parser.IContainerFactoryInvoker, Mobile.Android.Native")]
		global::System.Collections.IList? CreatArrayContainer ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContainerFactory']/method[@name='createObjectContainer' and count(parameter)=0]"
		[Register ("createObjectContainer", "()Ljava/util/Map;", "GetCreateObjectContainerHandler:Org.Json.Simple.Parser.IContainerFactoryInvoker, Mobile.Android.Native")]
		global::System.Collections.IDictionary? CreateObjectContainer ();
	}
}
