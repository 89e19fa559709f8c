/*
 * Adapts a list view model to a RecyclerView. The item count is read live from the view model's
 * Items, and the view model's change notifications are re-raised through this adapter's own
 * CollectionChanged event. View-type lookup, holder creation and binding are delegated to
 * callbacks that the caller must assign before the RecyclerView queries the adapter, while the
 * detach callback is optional.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Fabric.Base;
using System.Reactive.Subjects;

namespace Mobile.AndroidOS
{
	public class RecyclerViewViewModelAdapter<T> : RecyclerView.Adapter
	{
		private IListableViewModel<T> _viewModel;

		public Func<int, int> GetItemViewTypeFunc { get; set; }

		public Func<ViewGroup, int, RecyclerView.ViewHolder> OnCreateViewHolderFunc { get; set; }

		public Action<RecyclerView.ViewHolder, int> OnBindViewHolderAction { get; set; }

		public Action<RecyclerView.ViewHolder> OnViewDetachedAction { get; set; }

		public event EventHandler<CollectionChangedEventArgs> CollectionChanged;

		public RecyclerViewViewModelAdapter (IListableViewModel<T> viewModel)
		{
			_viewModel = viewModel;
			// The handler forwards the original sender and args; subscribers attached later still
			// receive them because the event is read at the time each change is raised.
			_viewModel.Items.CollectionChanged += (sender, args) =>
			{
				if (CollectionChanged != null)
				{
					CollectionChanged(sender, args);
				}
			};
		}

		public override int ItemCount
		{
			get
			{
				return _viewModel.Items.Count;
			}
		}

		public override int GetItemViewType(int position)
		{
			// A missing callback throws rather than falling back to a single view type.
			if (GetItemViewTypeFunc == null)
			{
				throw new ArgumentNullException();
			}
			return GetItemViewTypeFunc(position);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) 
		{
			if (OnCreateViewHolderFunc == null)
			{
				throw new ArgumentNullException();
			}

			var viewHolder = OnCreateViewHolderFunc(parent, viewType);
	
			return viewHolder;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) 
		{
			if (OnBindViewHolderAction == null)
			{
				throw new ArgumentNullException();
			}

			OnBindViewHolderAction(holder, position);
		}

		/// <summary>
		/// RecyclerView passes the holder as a Java object; it is cast back to
		/// RecyclerView.ViewHolder before being handed to the optional callback.
		/// </summary>
		public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
		{
			base.OnViewDetachedFromWindow(holder);
			if(OnViewDetachedAction != null )
			{
				OnViewDetachedAction((RecyclerView.ViewHolder) holder);
			}
			
		}
	}
}
