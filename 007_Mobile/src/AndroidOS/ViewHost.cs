/*
 * Abstract base for classes that build and own an Android view, keeping the context and parent
 * group that subclasses use to create it.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Fabric.Base;

namespace Mobile.AndroidOS
{
	public abstract class ViewHost 
	{
		public abstract View View { get; }
		protected Context Context { get; }
		protected ViewGroup Parent { get; }

		public ViewHost(Android.Content.Context context, ViewGroup parent)
		{
			Context = context;
			Parent = parent;
		}
	}

}
