// Stands in for Android.Views.LayoutInflater: builds a view tree from the app's layout XML (views by class name, ids through the resource table).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> viewTypes = new Dictionary<string, Type> ();

		protected LayoutInflater (Context context) { Context = context; }

		public Context Context { get; }

		/// <summary>
		/// A new inflater is made on every call, whereas Android returns the context's
		/// LayoutInflater system service.
		/// </summary>
		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var element = Load (resource);
			if (element.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InflateException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren (element, root);
				return root;
			}
			var view = Create (element);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		/// <summary>
		/// The layout is read here as a plain XML file from the resource directory at run time,
		/// whereas Android inflates compiled binary XML from the app package.
		/// </summary>
		static XElement Load (int resource)
		{
			if (!(ResourceTable.NameOf (resource) is ("layout", string name)))
				throw new Resources.NotFoundException ($"Resource ID #0x{resource:x} is not a layout");
			var file = Path.Combine (ResourceTable.ResourceDirectory ?? "", "layout", name + ".xml");
			if (!File.Exists (file))
				throw new Resources.NotFoundException ($"Layout file res/layout/{name}.xml not found");
			return XDocument.Load (file, LoadOptions.SetLineInfo).Root;
		}

		View Create (XElement e)
		{
			if (e.Name.LocalName == "include") {
				var layout = (string) e.Attribute ("layout") ?? throw new InflateException ("<include /> without a layout");
				// Only the include's id carries over to the included view; Android also applies
				// the include's layout_* attributes and visibility.
				var included = Create (Load (ResourceTable.IdOf ("layout", layout.Substring (layout.IndexOf ('/') + 1))));
				var id = (string) e.Attribute (XName.Get ("id", ResourceTable.AndroidNamespace));
				if (id != null)
					included.Id = ResourceTable.IdOf ("id", id.Substring (id.IndexOf ('/') + 1));
				return included;
			}
			var className = e.Name.LocalName == "view" ? (string) e.Attribute ("class") : e.Name.LocalName;
			var type = ViewType (className) ?? throw new InflateException ($"Binary XML file line #{((System.Xml.IXmlLineInfo) e).LineNumber}: Error inflating class {className}");
			var attrs = new XmlAttributeSet ();
			foreach (var a in e.Attributes ().Where (a => !a.IsNamespaceDeclaration))
				attrs.Add (a.Name.NamespaceName, a.Name.LocalName, a.Value);
			View view;
			try {
				view = (View) Activator.CreateInstance (type, Context, attrs);
			} catch (TargetInvocationException ex) {
				throw new InflateException ($"Binary XML file line #{((System.Xml.IXmlLineInfo) e).LineNumber}: Error inflating class {className}: {ex.InnerException?.Message}");
			}
			if (e.HasElements) {
				if (!(view is ViewGroup group))
					throw new InflateException ($"{className} cannot hold child views");
				AddChildren (e, group);
			}
			return view;
		}

		void AddChildren (XElement e, ViewGroup parent)
		{
			// A requestFocus element is skipped without effect here, whereas Android's inflater
			// gives focus to the parent it sits in.
			foreach (var child in e.Elements ())
				if (child.Name.LocalName != "requestFocus")
					parent.AddView (Create (child));
		}

		/// <summary>A layout tag to a view class: a Java name given in a [Register], a namespace-qualified name, or a framework widget.</summary>
		static Type ViewType (string name)
		{
			lock (viewTypes) {
				if (viewTypes.TryGetValue (name, out var t))
					return t;
				var views = AppDomain.CurrentDomain.GetAssemblies ().SelectMany (SafeTypes).Where (x => typeof (View).IsAssignableFrom (x) && !x.IsAbstract).ToList ();
				t = name.Contains ('.')
					? views.FirstOrDefault (x => x.GetCustomAttribute<Android.Runtime.RegisterAttribute> (false)?.Name.Replace ('/', '.') == name)
						?? views.FirstOrDefault (x => string.Equals (x.FullName, name, StringComparison.OrdinalIgnoreCase))
					: new [] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select (ns => views.FirstOrDefault (x => x.FullName == ns + name)).FirstOrDefault (x => x != null);
				if (t != null)
					viewTypes [name] = t;
				return t;
			}
		}

		static IEnumerable<Type> SafeTypes (Assembly a)
		{
			try { return a.GetTypes (); } catch (ReflectionTypeLoadException ex) { return ex.Types.Where (x => x != null); }
		}
	}

	public class InflateException : Exception
	{
		public InflateException (string message) : base (message) { }
	}
}
