// Stands in for AndroidX.RecyclerView.Widget: a RecyclerView that asks its adapter for every item (all items count as on screen) and rebinds on change.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
	public class RecyclerView : ViewGroup
	{
		public const int ScrollStateIdle = 0;
		public const int ScrollStateDragging = 1;
		public const int ScrollStateSettling = 2;

		Adapter adapter;
		LayoutManager layoutManager;
		readonly List<ItemDecoration> decorations = new List<ItemDecoration> ();
		readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener> ();
		readonly List<ViewHolder> holders = new List<ViewHolder> ();

		public RecyclerView (Context context) : base (context) { }
		public RecyclerView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		/// <summary>
		/// The defStyle argument is dropped here, whereas Android's RecyclerView passes it on to
		/// its base constructor.
		/// </summary>
		public RecyclerView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs) { }

		public Adapter GetAdapter () => adapter;
		public LayoutManager GetLayoutManager () => layoutManager;

		public void SetAdapter (Adapter value)
		{
			adapter?.Observers.Remove (this);
			Recycle (holders.ToList ());
			adapter = value;
			adapter?.Observers.Add (this);
			Populate ();
		}

		public void SetLayoutManager (LayoutManager value) { layoutManager = value; (value as StaggeredGridLayoutManager)?.Attach (this); Populate (); }
		public void AddItemDecoration (ItemDecoration decor) { decorations.Add (decor); Populate (); }
		public void AddOnScrollListener (OnScrollListener listener) => scrollListeners.Add (listener);
		public void RemoveOnScrollListener (OnScrollListener listener) => scrollListeners.Remove (listener);

		/// <summary>Binds every item: holders are reused by view type, as the recycler pool would.</summary>
		internal void Populate ()
		{
			if (adapter == null || layoutManager == null)
				return;
			var pool = holders.ToList ();
			holders.Clear ();
			RemoveAllViews ();
			var state = new State ();
			for (int position = 0; position < adapter.ItemCount; position++) {
				int type = adapter.GetItemViewType (position);
				var holder = pool.FirstOrDefault (h => h.ItemViewType == type);
				if (holder != null)
					pool.Remove (holder);
				else {
					holder = adapter.OnCreateViewHolder (this, type);
					holder.ItemViewType = type;
				}
				holder.AdapterPosition = position;
				holders.Add (holder);
				(holder.ItemView.Parent as ViewGroup)?.RemoveView (holder.ItemView);
				AddView (holder.ItemView);
				adapter.OnBindViewHolder (holder, position);
				foreach (var d in decorations)
					d.GetItemOffsets (holder.Offsets = new Rect (), holder.ItemView, this, state);
			}
			Recycle (pool);
		}

		void Recycle (List<ViewHolder> unused)
		{
			foreach (var h in unused) {
				holders.Remove (h);
				RemoveView (h.ItemView);
				h.AdapterPosition = -1;
				adapter?.OnViewDetachedFromWindow (h);
			}
		}

		public ViewHolder FindViewHolderForAdapterPosition (int position) => holders.FirstOrDefault (h => h.AdapterPosition == position);
		public int GetChildAdapterPosition (View child) => holders.FirstOrDefault (h => h.ItemView == child)?.AdapterPosition ?? -1;
		public int GetChildLayoutPosition (View child) => GetChildAdapterPosition (child);
		public IReadOnlyList<ViewHolder> ViewHolders => holders;

		/// <summary>Every item is laid out, so there is nothing to scroll to.</summary>
		public bool CanScrollVertically (int direction) => false;
		/// <summary>
		/// This stub does nothing here, whereas Android's RecyclerView asks its layout manager to
		/// bring the item at that position into view.
		/// </summary>
		public void ScrollToPosition (int position) { }

		/// <summary>The user drags the list and lets go: listeners see dragging, then idle.</summary>
		public void PerformUserScroll ()
		{
			foreach (var l in scrollListeners.ToList ())
				l.OnScrollStateChanged (this, ScrollStateDragging);
			foreach (var l in scrollListeners.ToList ())
				l.OnScrollStateChanged (this, ScrollStateIdle);
		}

		public abstract class Adapter : Java.Lang.Object
		{
			internal readonly List<RecyclerView> Observers = new List<RecyclerView> ();

			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder (ViewHolder holder, int position);
			public virtual int GetItemViewType (int position) => 0;
			public virtual void OnViewDetachedFromWindow (Java.Lang.Object holder) { }

			public void NotifyDataSetChanged () { foreach (var r in Observers.ToList ()) r.Populate (); }
			/// <summary>
			/// Here a change to one item rebinds every item, whereas Android's adapter
			/// notifications update only the affected item.
			/// </summary>
			public void NotifyItemChanged (int position) => NotifyDataSetChanged ();
			public void NotifyItemInserted (int position) => NotifyDataSetChanged ();
			public void NotifyItemRemoved (int position) => NotifyDataSetChanged ();
		}

		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder (View itemView) { ItemView = itemView ?? throw new ArgumentNullException (nameof (itemView)); }
			public View ItemView { get; }
			public int AdapterPosition { get; internal set; } = -1;
			public int LayoutPosition => AdapterPosition;
			public int ItemViewType { get; internal set; }
			/// <summary>Space the item decorations asked for around this item.</summary>
			public Rect Offsets { get; internal set; }
		}

		public abstract class LayoutManager : Java.Lang.Object
		{
			public int PaddingLeft { get; set; }
			public int PaddingTop { get; set; }
			public int PaddingRight { get; set; }
			public int PaddingBottom { get; set; }
		}

		public abstract class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets (Rect outRect, View view, RecyclerView parent, State state) { }
		}

		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrollStateChanged (RecyclerView recyclerView, int newState) { }
			public virtual void OnScrolled (RecyclerView recyclerView, int dx, int dy) { }
		}

		public class State : Java.Lang.Object { }
	}

	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;
		public LinearLayoutManager (Context context) { }
		/// <summary>
		/// This stub ignores reverseLayout, which on Android lays the items out from the far end.
		/// </summary>
		public LinearLayoutManager (Context context, int orientation, bool reverseLayout) { Orientation = orientation; }
		public int Orientation { get; set; } = Vertical;
	}

	public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		RecyclerView owner;

		public StaggeredGridLayoutManager (int spanCount, int orientation) { SpanCount = spanCount; Orientation = orientation; }

		public int SpanCount { get; set; }
		public int Orientation { get; set; }

		/// <summary>All items are on screen: per span, the first and last item that falls in it.</summary>
		public int [] FindFirstVisibleItemPositions (int [] into)
		{
			int count = owner?.GetAdapter ()?.ItemCount ?? 0;
			return Enumerable.Range (0, SpanCount).Select (span => span < count ? span : -1).ToArray ();
		}
		public int [] FindLastVisibleItemPositions (int [] into)
		{
			int count = 0;
			if (owner == null || (count = owner.GetAdapter ()?.ItemCount ?? 0) == 0)
				return Enumerable.Repeat (-1, SpanCount).ToArray ();
			return Enumerable.Range (0, SpanCount).Select (span => count - 1 - ((count - 1 - span) % SpanCount + SpanCount) % SpanCount).Select (p => p < 0 ? -1 : p).ToArray ();
		}

		internal void Attach (RecyclerView recyclerView) => owner = recyclerView;
	}

	/// <summary>
	/// This stub adds no offsets and draws nothing, whereas Android's DividerItemDecoration
	/// reserves room for a divider drawable after each item and draws it there.
	/// </summary>
	public class DividerItemDecoration : RecyclerView.ItemDecoration
	{
		public DividerItemDecoration (Context context, int orientation) { Orientation = orientation; }
		public int Orientation { get; }
	}
}
