using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Org.Json.Simple.Parser {
	// Metadata.xml XPath interface reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']"
	[global::Android.Runtime.Register ("org/json/simple/parser/ContentHandler", "", "Org.Json.Simple.Parser.IContentHandlerInvoker")]
	public interface IContentHandler : global::Android.Runtime.IJavaObject {
		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='endArray' and count(parameter)=0]"
		[Register ("endArray", "()Z", "GetEndArrayHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool EndArray ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='endJSON' and count(parameter)=0]"
		[Register ("endJSON", "()V", "GetEndJSONHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		void EndJSON ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='endObject' and count(parameter)=0]"
		[Register ("endObject", "()Z", "GetEndObjectHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool EndObject ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='endObjectEntry' and count(parameter)=0]"
		[Register ("endObjectEntry", "()Z", "GetEndObjectEntryHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool EndObjectEntry ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='primitive' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("primitive", "(Ljava/lang/Object;)Z", "GetPrimitive_Ljava_lang_Object_Handler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool Primitive (global::Java.Lang.Object? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='startArray' and count(parameter)=0]"
		[Register ("startArray", "()Z", "GetStartArrayHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool StartArray ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='startJSON' and count(parameter)=0]"
		[Register ("startJSON", "()V", "GetStartJSONHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		void StartJSON ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='startObject' and count(parameter)=0]"
		[Register ("startObject", "()Z", "GetStartObjectHandler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool StartObject ();

		// Metadata.xml XPath method reference: path="/api/package[@name='org.json.simple.parser']/interface[@name='ContentHandler']/method[@name='startObjectEntry' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("startObjectEntry", "(Ljava/lang/String;)Z", "GetStartObjectEntry_Ljava_lang_String_Handler:Org.Json.Simple.Parser.IContentHandlerInvoker, Mobile.Android.Native")]
		bool StartObjectEntry (string? p0);
	}
}
