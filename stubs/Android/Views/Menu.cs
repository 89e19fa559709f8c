// Stands in for Android.Views' options menu (IMenu, IMenuItem, MenuInflater): items kept in order, selectable by the host.
using System.Collections.Generic;
using System.Linq;
using Android.Graphics.Drawables;

namespace Android.Views
{
	[System.Flags]
	public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4 }

	public interface IMenuItem : Android.Runtime.IJavaObject
	{
		int ItemId { get; }
		string TitleFormatted { get; }
		Drawable Icon { get; }
		IMenuItem SetIcon (Drawable icon);
		IMenuItem SetIcon (int iconRes);
		void SetShowAsAction (ShowAsAction actionEnum);
	}

	public interface IMenu : Android.Runtime.IJavaObject
	{
		IMenuItem Add (int groupId, int itemId, int order, Java.Lang.ICharSequence title);
		IMenuItem FindItem (int id);
		int Size ();
		void Clear ();
	}

	public class Menu : Java.Lang.Object, IMenu
	{
		readonly List<(int order, MenuItem item)> items = new List<(int, MenuItem)> ();
		readonly Android.Content.Context context;

		public Menu (Android.Content.Context context) { this.context = context; }

		/// <summary>
		/// groupId is dropped, so the item cannot report its group as an Android menu item does.
		/// </summary>
		public IMenuItem Add (int groupId, int itemId, int order, Java.Lang.ICharSequence title)
		{
			var item = new MenuItem (context, itemId, title?.ToString ());
			items.Add ((order, item));
			return item;
		}

		public IMenuItem FindItem (int id) => items.Select (i => i.item).FirstOrDefault (i => i.ItemId == id);
		public int Size () => items.Count;
		public void Clear () => items.Clear ();
		public IEnumerable<IMenuItem> Items => items.OrderBy (i => i.order).Select (i => (IMenuItem) i.item);

		class MenuItem : Java.Lang.Object, IMenuItem
		{
			readonly Android.Content.Context context;
			public MenuItem (Android.Content.Context context, int id, string title) { this.context = context; ItemId = id; TitleFormatted = title; }
			public int ItemId { get; }
			public string TitleFormatted { get; }
			public Drawable Icon { get; private set; }
			public ShowAsAction ShowAsAction { get; private set; }
			public IMenuItem SetIcon (Drawable icon) { Icon = icon; return this; }
			public IMenuItem SetIcon (int iconRes) { Icon = context.Resources.GetDrawable (iconRes, null); return this; }
			public void SetShowAsAction (ShowAsAction actionEnum) => ShowAsAction = actionEnum;
		}
	}

	public class MenuInflater : Java.Lang.Object
	{
		/// <summary>
		/// The context is ignored and no inflate method exists, unlike Android's MenuInflater,
		/// which builds menus from menu XML.
		/// </summary>
		public MenuInflater (Android.Content.Context context) { }
	}
}
