// Stands in for Android.App.Application: the app object whose static Context is the app-wide Context.
using System;
using Android.Content;

namespace Android.App
{
	public class Application : ContextWrapper
	{
		static Context current;

		public Application () { current = this; }
		public Application (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { current = this; }

		/// <summary>The running application (a plain one is made on first use when the host made none).</summary>
		public static Context Context => current ??= new Application ();

		public override Context ApplicationContext => this;

		public virtual void OnCreate () { }
	}
}
