/*
 * Shows an approval summary list in a RecyclerView with a staggered grid, pay-period buttons, a
 * loading indicator and an offline overlay. OnCreate builds the adapter, CreateView wires it to
 * the list, and Bind connects the view model. Summary items load lazily: when scrolling stops,
 * visible items that are not downloaded are requested from the view model, and their results are
 * pushed back into bound holders. LoadingIndexes tracks requests still in flight. Item views call
 * back into this fragment for approve and details taps, and a size monitor, active between OnStart
 * and OnStop, recomputes the grid's span count.
 */
using System;
using System.Collections.Generic;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Fabric.ViewModels.Approval;
using Java.Interop;
using Mobile.AndroidOS.ValueConverters;
using ReactiveUI;
using Mobile.AndroidOS;
using AndroidX.Core.View;

namespace Mobile.AndroidOS.Views
{
	/// <summary>
	/// The fragment is its own callback target for summary item buttons: OnCreateViewHolderFunc
	/// sets it as both DetailsAction and ApproveAction.
	/// </summary>
	[Register("mobile.androidos.views.ApprovalSummaryFragment")]
	public class ApprovalSummaryFragment : BaseFragment<ApprovalSummaryViewModel>, ISummaryItemViewCallback, ICommandItemViewCallback
	{
		/// <summary>
		/// Keeps the wrapper view object, because RecyclerView only holds the Android view; binding
		/// and the update callbacks call Update on this wrapper.
		/// </summary>
		public class SummaryItemViewHolder : RecyclerView.ViewHolder
		{
			public ApprovalSummaryItemView SummaryItemView { get; }

			public SummaryItemViewHolder(ApprovalSummaryItemView view)
					: base(view.View)
			{
				SummaryItemView = view;
			}
		}

		public class ProblemItemViewHolder : RecyclerView.ViewHolder
		{
			public ApprovalProblemItemView ProblemItemView { get; }

			public ProblemItemViewHolder(ApprovalProblemItemView view)
					: base(view.View)
			{
				ProblemItemView = view;
			}
		}

		public class ApprovalMessageItemViewHolder : RecyclerView.ViewHolder
		{
			public ApprovalMessageItemView ApprovalItemView { get; }

			public ApprovalMessageItemViewHolder(ApprovalMessageItemView view)
					: base(view.View)
			{
				ApprovalItemView = view;
			}
		}

		/// <summary>
		/// Styles the given TextView as a full-width, wrap-content label at 16sp in blackMain;
		/// GetLabel sets the text afterwards.
		/// </summary>
		public class LabelViewHolder : RecyclerView.ViewHolder
		{
			public TextView EmployeeTextView { get; }

			public LabelViewHolder(TextView view, String text) : base(view)
			{
				view.SetTextSize(Android.Util.ComplexUnitType.Sp, 16);
				view.SetTextColor(ContextCompat.GetColorStateList(view.Context, Resource.Color.blackMain));

				view.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

				EmployeeTextView = view;
			}
		}

		private AppCompatImageButton _prevButton;
		public AppCompatImageButton PrevButton
		{
			get => _prevButton;
			set => _prevButton = value;
		}

		private TextView _weekText;
		public TextView WeekText
		{
			get => _weekText;
			set => _weekText = value;
		}

		private AppCompatImageButton _nextButton;
		public AppCompatImageButton NextButton
		{
			get => _nextButton;
			set => _nextButton = value;
		}

		/// <summary>
		/// Adapter positions whose summary request is in flight: added in StoppedScrolling and
		/// removed in UpdateEmployeeSummary, so one position is not requested twice at once.
		/// </summary>
		private readonly List<int> LoadingIndexes = new List<int>();
		public RecyclerView CollectionView { get; private set; }
		public ProgressBar LoadingIndicator { get; set; }
		/// <summary>
		/// Typed as Object because the list mixes summary, problem, message and label items.
		/// </summary>
		private RecyclerViewViewModelAdapter<Object> _collectionAdapter;
		public TextView WeekState{get; private set;}
		private ViewSizeChangeMonitor _viewSizeChangeMonitor;
		private View _offlineView { get; set; }
		public string OfflineMessage { get; set; }
		public string TryAgainButtonText { get; set; }
		/// <summary>
		/// Visibility is inferred from whether an overlay exists. The setter shows only when none
		/// exists and hides only when one does, so a repeated true does not stack a second overlay.
		/// </summary>
		public bool IsOfflineViewVisible
		{
			get
			{
				return this._offlineView != null;
			}

			set
			{
				if (this._offlineView == null && value)
				{
					this.ShowOfflineView();
				}

				if (this._offlineView != null && !value)
				{
					this.HideOfflineView();
				}
			}
		}

		/// <summary>
		/// The adapter is created here, before CreateView attaches it to the list. View type,
		/// holder creation and binding are delegated to this fragment's methods.
		/// </summary>
		public override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this._collectionAdapter = new RecyclerViewViewModelAdapter<Object>(this.ViewModel)
			{
				GetItemViewTypeFunc = this.GetItemViewTypeFunc,
				OnCreateViewHolderFunc = this.OnCreateViewHolderFunc,
				OnBindViewHolderAction = this.OnBindViewHolderAction,
				OnViewDetachedAction = this.OnViewDetachedAction
			};
		}

		/// <summary>
		/// StartSizeMonitor first stops any earlier monitor, so repeated starts leave one active
		/// monitor.
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
			this.StartSizeMonitor(View);
		}

		public override void OnStop()
		{
			base.OnStop();
			this.StopSizeMonitor();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			this.CollectionView.SetAdapter(null);
		}

		/// <summary>
		/// Inflates the layout and looks up the controls. The adapter, layout manager, scroll
		/// listener and item decoration are then attached in that order.
		/// </summary>
		protected override View CreateView(LayoutInflater inflater, ViewGroup container)
		{
			var rootView = inflater.Inflate(Resource.Layout.ApprovalSummaryView, container, false);

			this.PrevButton = rootView.FindViewById<AppCompatImageButton>(Resource.Id.prevButton);
			this.WeekText = rootView.FindViewById<TextView>(Resource.Id.weekText);
			this.NextButton = rootView.FindViewById<AppCompatImageButton>(Resource.Id.nextButton);
			this.LoadingIndicator = rootView.FindViewById<ProgressBar>(Resource.Id.loadingIndicator);
			this.CollectionView = rootView.FindViewById<RecyclerView>(Resource.Id.list);
			this.WeekState = rootView.FindViewById<TextView>(Resource.Id.weekState);

			// Wrap and Mutate give the button its own drawable state, so the tint does not spread
			// to other users of the same drawable resource.
			DrawableCompat.SetTintList(DrawableCompat.Wrap(this.PrevButton.Drawable).Mutate(), ContextCompat.GetColorStateList(this.Context, 2131230896));
			DrawableCompat.SetTintList(DrawableCompat.Wrap(this.NextButton.Drawable).Mutate(), ContextCompat.GetColorStateList(this.Context, 2131230896));

			// One pixel size serves as both the grid's gap and the decoration's spacing, so the
			// two agree.
			var itemDivider = this.Resources.GetDimensionPixelSize(Resource.Dimension.distanceMediumMain);

			var gridLayoutManager = new DefaultStaggeredGridLayoutManager(this.Resources.GetDimensionPixelSize(Resource.Dimension.cardItemSizeMain), itemDivider);
			var itemDecoration = new FixedSpacingItemDecoration(itemDivider, gridLayoutManager);

			this.CollectionView.SetAdapter(_collectionAdapter);
			this.CollectionView.SetLayoutManager(gridLayoutManager);//Set LayoutManager before RecyclerView.ItemDecoration to have SpanLookup configured
			this.CollectionView.AddOnScrollListener(new CustomScrollListener(StoppedScrolling));
			this.CollectionView.AddItemDecoration(itemDecoration);

			return rootView;
		}

		/// <summary>
		/// Uses the first span's first and last visible positions and walks that range. The pass
		/// ends at the first position that is already loading, so later items wait for the next
		/// pass. For example, with 3..8 visible and 5 loading, only 3 and 4 are requested, and only
		/// if they are not downloaded.
		/// </summary>
		private void StoppedScrolling()
		{
			var layoutManager = (DefaultStaggeredGridLayoutManager) CollectionView.GetLayoutManager();
			var firstVisibleItem = layoutManager.FindFirstVisibleItemPositions(null)[0];
			var lastVisibleItem = layoutManager.FindLastVisibleItemPositions(null)[0];

			for (var i = firstVisibleItem; i <= lastVisibleItem; i++)
			{
				if (LoadingIndexes.Contains(i))
				{
					return;
				}

				if (ViewModel.Items[i] is ApprovalSummaryItem model && !model.IsDownloaded)
				{
					// Marked before the request so that a pass running before the callback skips
					// this position.
					LoadingIndexes.Add(i);
					ViewModel.RetrieveEmployeeSummary(i, UpdateEmployeeSummary);
				}
			}
		}

		/// <summary>
		/// Callback for RetrieveEmployeeSummary. The loading mark is cleared even on failure, so a
		/// later pass can request the index again. When no holder is bound at that position,
		/// nothing is redrawn and true is still returned.
		/// </summary>
		public bool UpdateEmployeeSummary(int index, ApprovalSummaryItem model, bool failed)
		{
			LoadingIndexes.RemoveAll(x => x == index);

			if (failed)
			{
				return false;
			}

			// The cast assumes the position still holds a summary item.
			var viewHolder = (SummaryItemViewHolder) CollectionView.FindViewHolderForAdapterPosition(index);

			if (viewHolder == null)
			{
				return true;
			}

			viewHolder.SummaryItemView.Update(model);
			return true;
		}

		/// <summary>
		/// Callback for ChangeApproval. On failure it leaves the view untouched; otherwise it
		/// refreshes only the approval part of a bound summary view.
		/// </summary>
		public bool UpdateApprovalStatus(int index, ApprovalSummaryItem model, bool failed)
		{
			if (failed)
			{
				return failed;
			}

			var viewHolder = (SummaryItemViewHolder) CollectionView.FindViewHolderForAdapterPosition(index);

			if (viewHolder == null)
			{
				return true;
			}

			viewHolder.SummaryItemView.UpdateApproval(model);
			return true;
		}

		protected override void Bind()
		{
			base.Bind();

			// Both pay-period buttons also scroll the list to the top, in addition to the commands
			// bound below.
			this.NextButton.Click += ScrollToTheTop;
			this.PrevButton.Click += ScrollToTheTop;

			B(this.OneWayBind(ViewModel, vm => vm.IsOffline, v => v.IsOfflineViewVisible));
			B(this.OneWayBind(ViewModel, vm => vm.OfflineText, v => v.OfflineMessage));
			B(this.OneWayBind(ViewModel, vm => vm.TryAgainButtonText, v => v.TryAgainButtonText));

			// The hidden state of Next is Gone, which frees its space; Prev, the week text and the
			// loading indicator use Invisible and keep their layout space.
			B(this.OneWayBind(this.ViewModel, vm => vm.IsPrevPayPeriodButtonVisible, v => v.PrevButton.Visibility, null, new BoolToViewStatesConverter(ViewStates.Invisible, ViewStates.Visible)));
			B(this.OneWayBind(this.ViewModel, vm => vm.IsInitialized, v => v.WeekText.Visibility, null, new BoolToViewStatesConverter(ViewStates.Invisible, ViewStates.Visible)));
			B(this.OneWayBind(this.ViewModel, vm => vm.DateText, v => v.WeekText.Text));
			B(this.OneWayBind(this.ViewModel, vm => vm.IsNextPayPeriodButtonVisible, v => v.NextButton.Visibility, null, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
			B(this.OneWayBind(this.ViewModel, vm => vm.IsLoading, v => v.LoadingIndicator.Visibility, null, new BoolToViewStatesConverter(ViewStates.Invisible, ViewStates.Visible)));
			B(this.OneWayBind(this.ViewModel, vm => vm.WeekStatusLabel, v => v.WeekState.Text));


			B(this.BindCommand(this.ViewModel, vm => vm.LoadPreviousPayPeriodCommand, v => v.PrevButton));
			B(this.BindCommand(this.ViewModel, vm => vm.LoadNextPayPeriodCommand, v => v.NextButton));

			// When the list can scroll neither up nor down, no scroll event will come, so a
			// nonzero trigger starts StoppedScrolling directly for the visible items.
			B(this.ViewModel.WhenAnyValue(x => x.TriggerLoadIfNotScrollable).Subscribe(trigger =>
																																							{
																																								if (trigger != 0 && !this.CollectionView.CanScrollVertically(1) && !this.CollectionView.CanScrollVertically(-1))
																																									this.StoppedScrolling();
																																							}
			));

			// Subscribed here and removed in Unbind, keeping the handler count balanced across
			// rebinds.
			_collectionAdapter.CollectionChanged += CollectionChanged;
		}

		protected override void Unbind()
		{
			base.Unbind();
			_collectionAdapter.CollectionChanged -= CollectionChanged;
		}

		private void ScrollToTheTop(object sender, EventArgs e)
		{
			CollectionView.ScrollToPosition(0);
		}

		private void CollectionChanged(object sender, CollectionChangedEventArgs args)
		{
			CollectionView.GetAdapter().NotifyDataSetChanged();
		}

		/// <summary>
		/// Values serve as adapter view-type ints. The two label kinds get separate types because
		/// their text and padding are fixed when the holder is created.
		/// </summary>
		private enum ViewType
		{
			Summary,
			ProblemItem,
			ApproveMessage,
			MyTimeCardText,
			EmployeeTimeCardsText
		}

		/// <summary>
		/// A label item whose Type is neither EMPLOYEES_SHEETS nor MY_TIMESHEET falls through and
		/// throws, like any unknown item.
		/// </summary>
		public int GetItemViewTypeFunc(int position)
		{
			var item = ViewModel.Items[position];

			if (item is ApprovalSummaryItem)
			{
				return (int) ViewType.Summary;
			}
			else if (item is ApprovalProblemsItem)
			{
				return (int) ViewType.ProblemItem;
			}
			else if (item is ApprovalMessageItem)
			{
				return (int) ViewType.ApproveMessage;
			}
			else if (item is ApprovalLabelItem labelItem && labelItem.Type == ApprovalLabelItem.LabelType.EMPLOYEES_SHEETS)
			{
				return (int) ViewType.EmployeeTimeCardsText;
			}
			else if (item is ApprovalLabelItem labelItem1 && labelItem1.Type == ApprovalLabelItem.LabelType.MY_TIMESHEET)
			{
				return (int) ViewType.MyTimeCardText;
			}
			else
			{
				throw new Exception("Unknown model type for view");
			}
		}

		/// <summary>
		/// Label holders get their text here, since OnBindViewHolderAction does nothing for labels.
		/// </summary>
		private RecyclerView.ViewHolder OnCreateViewHolderFunc(ViewGroup parent, int viewType)
		{
			switch ((ViewType) viewType)
			{
				case ViewType.Summary:
					return new SummaryItemViewHolder(new ApprovalSummaryItemView(View.Context, parent)
					{
						DetailsAction = this,
						ApproveAction = this
					});
				case ViewType.ProblemItem:
					return new ProblemItemViewHolder(new ApprovalProblemItemView(this.View.Context, parent));
				case ViewType.ApproveMessage:
					return new ApprovalMessageItemViewHolder(new ApprovalMessageItemView(this.View.Context, parent));
				case ViewType.EmployeeTimeCardsText:
					return GetLabel(ViewModel.EmployeeTimeCardsText, ApprovalLabelItem.LabelType.EMPLOYEES_SHEETS);
				case ViewType.MyTimeCardText:
					return GetLabel(ViewModel.MyTimeCardText, ApprovalLabelItem.LabelType.MY_TIMESHEET);
				default:
					throw new Exception("Unknown ViewType");
			}
		}

		/// <summary>
		/// Each cast matches the holder type that GetItemViewTypeFunc chose for the same position.
		/// </summary>
		private void OnBindViewHolderAction(RecyclerView.ViewHolder holder, int position)
		{
			var item = ViewModel.Items[position];

			if (item is ApprovalSummaryItem)
			{
				((SummaryItemViewHolder) holder).SummaryItemView.Update(item);
			}
			else if (item is ApprovalProblemsItem)
			{
				((ProblemItemViewHolder) holder).ProblemItemView.Update(item);
			}
			else if (item is ApprovalMessageItem)
			{
				((ApprovalMessageItemViewHolder) holder).ApprovalItemView.Update(item);
			}
			else if (item is ApprovalLabelItem labelItem)
			{
				// Labels are left as created, so later label text changes are not re-applied on
				// rebind.
				return;
			}
		else
			{
				throw new Exception("Unknown model type for view");
			}
		}

		private void OnViewDetachedAction(RecyclerView.ViewHolder viewHolder)
		{
		}

		/// <summary>
		/// Export exposes these overrides to Java under the given names; each forwards to the base
		/// class.
		/// </summary>
		[Export("viewModelId")]
		public override string ViewModelId()
		{
			return base.ViewModelId();
		}

		[Export("screenDismissed")]
		public override void ScreenDismissed(string screen, string extras)
		{
			base.ScreenDismissed(screen, extras);
		}

		[Export("backPressed")]
		public override bool BackPressed()
		{
			return base.BackPressed();
		}

		/// <summary>
		/// Maps the tapped item view to its layout position. The item is null if that position is
		/// not a summary item.
		/// </summary>
		public void OnApprovePressed(View view)
		{
			var position = CollectionView.GetChildLayoutPosition(view);
			var item = ViewModel.Items[position] as ApprovalSummaryItem;
			ViewModel.ChangeApproval(position, item, UpdateApprovalStatus);
		}

		/// <summary>
		/// Passes the tapped item, of any type, to NavigateToDetailsCommand.
		/// </summary>
		public void OnDetailsPressed(View view)
		{
			var position = CollectionView.GetChildLayoutPosition(view);
			var item = ViewModel.Items[position];
			ViewModel.NavigateToDetailsCommand.Execute(item);
		}

		/// <summary>
		/// The overlay is inflated into the hierarchy's root view rather than the fragment view.
		/// The layout's default message stays when OfflineMessage is null or empty, while the
		/// button text is always overwritten.
		/// </summary>
		public void ShowOfflineView()
		{
			var rootView = (ViewGroup) this.View.RootView;

			this._offlineView = this.LayoutInflater.Inflate(Resource.Layout.ViewOfflineView, rootView, false);

			var messageLabel = this._offlineView.FindViewById<TextView>(Resource.Id.offlineMessageLabel);
			var tryAgainButton = this._offlineView.FindViewById<Button>(Resource.Id.tryAgainButton);

			if (!string.IsNullOrEmpty(this.OfflineMessage))
			{
				messageLabel.Text = this.OfflineMessage;
			}

			tryAgainButton.Text = this.TryAgainButtonText;
			tryAgainButton.Click += this.Button_Click;
			ViewCompat.SetBackgroundTintList(tryAgainButton, ContextCompat.GetColorStateList(this.Context, Resource.Color.accentMain));

			rootView.AddView(this._offlineView);
		}

		/// <summary>
		/// Detaches the click handler before removing the overlay from the root view.
		/// </summary>
		public void HideOfflineView(Action<bool> completion = null)
		{
			var button = this._offlineView.FindViewById<Button>(Resource.Id.tryAgainButton);

			button.Click -= this.Button_Click;
			var rootView = (ViewGroup) this.View.RootView;
			rootView.RemoveView(this._offlineView);
		}

		void Button_Click(object sender, EventArgs e)
		{
			this.ViewModel.TryAgainCommand.Execute(null);
		}

		/// <summary>
		/// Recreating the monitor on each start pairs with StopSizeMonitor dropping it on stop.
		/// </summary>
		private void StartSizeMonitor(View view)
		{
			StopSizeMonitor();

			_viewSizeChangeMonitor = new ViewSizeChangeMonitor(view);
			_viewSizeChangeMonitor.SizeChanged += SizeChanged;
			_viewSizeChangeMonitor.Start();
		}

		private void StopSizeMonitor()
		{
			if (_viewSizeChangeMonitor != null)
			{
				_viewSizeChangeMonitor.Stop();
				_viewSizeChangeMonitor.SizeChanged -= SizeChanged;
				_viewSizeChangeMonitor = null;
			}
		}

		/// <summary>
		/// Recomputes spans from the new size, then rebinds every item so that each one lays out
		/// with the new span count.
		/// </summary>
		private void SizeChanged(object sender, ViewSizeChangeMonitor.SizeChangedEventArgs e)
		{
			((DefaultStaggeredGridLayoutManager) CollectionView.GetLayoutManager()).UpdateSpanCount(e.Width, e.Height);
			CollectionView.GetAdapter().NotifyDataSetChanged();
		}

		/// <summary>
		/// Creates a new TextView per label holder. SetPadding takes pixels: MY_TIMESHEET gets 16
		/// left and 8 elsewhere, while EMPLOYEES_SHEETS gets 32 top and 8 elsewhere.
		/// </summary>
		private LabelViewHolder GetLabel(String text, ApprovalLabelItem.LabelType type)
		{
			var employeeText = new TextView(this.View.Context);
			var holder = new LabelViewHolder(employeeText, ViewModel.EmployeeTimeCardsText);
			holder.EmployeeTextView.SetText(text, TextView.BufferType.Normal);
			if (type == ApprovalLabelItem.LabelType.MY_TIMESHEET)
				employeeText.SetPadding(16, 8, 8, 8);
			else
				employeeText.SetPadding(8, 32, 8, 8);

			return holder;
		}
	}
}
