// Stands in for Android.Content.ContextWrapper: a Context (the stand-in keeps app state on Context itself).
using System;

namespace Android.Content
{
	public class ContextWrapper : Context
	{
		public ContextWrapper () { }
		public ContextWrapper (IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}
