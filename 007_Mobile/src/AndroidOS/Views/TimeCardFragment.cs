/*
 * Shows a week of time-card entries in a staggered-grid RecyclerView, with previous/next week,
 * reload and employee buttons driven by a TimeCardViewModel through ReactiveUI bindings. OnCreate
 * builds the adapter once and hands it this fragment's view-holder callbacks. CreateView inflates
 * the layout, tints the header buttons and attaches the adapter, layout manager and spacing
 * decoration. Bind connects view-model properties and commands to the widgets and subscribes to
 * the adapter's CollectionChanged, which Unbind removes. While the fragment is started, a size
 * monitor on the root view recomputes the grid's span count on each resize, and item views call
 * back into the fragment to run the add, edit, delete and meal-break commands.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using Fabric.Services;
using Fabric.ViewModels;
using Java.Interop;
using Mobile.AndroidOS.ValueConverters;
using Mobile.Shared.ValueConverters;
using ReactiveUI;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

namespace Mobile.AndroidOS.Views
{
    [Register("mobile.androidos.views.TimeCardFragment")]
    public class TimeCardFragment : BaseFragment<TimeCardViewModel>, ITimeCardItemViewCallback
    {
        public ProgressBar ProgressBar { get; private set; }
        public TextView WeekText { get; private set; }
        public ImageButton PrevButton { get; private set; }
        public ImageButton NextButton { get; private set; }
        public ImageButton EmployeeButton { get; private set; }
        public ImageButton ReloadButton { get; private set; }
        public TextView LastUpdatedText { get; private set; }
        public RecyclerView RecyclerView { get; private set; }
        public TextView WeekState { get; private set; }
        private RecyclerViewViewModelAdapter<TimeCardItem> _collectionAdapter;
        private ViewSizeChangeMonitor _viewSizeChangeMonitor;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The adapter is built in OnCreate, which Android runs before the view is created, so
            // it already exists when CreateView attaches it. It takes the view model as its
            // source, and the four callbacks below supply view type, holder creation, binding and
            // detach handling.
            _collectionAdapter = new RecyclerViewViewModelAdapter<TimeCardItem>(ViewModel)
            {
                GetItemViewTypeFunc = GetItemViewTypeFunc,
                OnCreateViewHolderFunc = OnCreateViewHolderFunc,
                OnBindViewHolderAction = OnBindViewHolderAction,
                OnViewDetachedAction = OnViewDetachedAction
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            // The root View only exists once the view has been created, so the monitor is attached
            // here and released in OnStop.
            StartSizeMonitor(View);
        }

        public override void OnStop()
        {
            base.OnStop();
            StopSizeMonitor();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching the adapter drops the RecyclerView's reference to it when the fragment is
            // destroyed.
            RecyclerView.SetAdapter(null);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs on every resume, not only the first, so the view model is told each time the
            // screen comes back to the foreground.
            ViewModel.ViewJustAppeared();
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_time_card, container, false);

            ProgressBar = view.FindViewById<ProgressBar>(Resource.Id.pb_list_loading);
            WeekText = view.FindViewById<TextView>(Resource.Id.tv_week_of);
            PrevButton = view.FindViewById<ImageButton>(Resource.Id.ib_prev);
            NextButton = view.FindViewById<ImageButton>(Resource.Id.ib_next);
            ReloadButton = view.FindViewById<ImageButton>(Resource.Id.ib_right2);
            EmployeeButton = view.FindViewById<ImageButton>(Resource.Id.ib_right1);
            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.rv_timecard_days);
            LastUpdatedText = view.FindViewById<TextView>(Resource.Id.tv_date_time_stamp);
            WeekState = view.FindViewById<TextView>(Resource.Id.tv_prev_next_title_right);
            // Each drawable is wrapped and mutated before tinting so the tint goes on this
            // button's own copy, not on drawable state shared with other views that use the same
            // resource.
            DrawableCompat.SetTintList(DrawableCompat.Wrap(PrevButton.Drawable).Mutate(), ContextCompat.GetColorStateList(Context, Resource.Color.icon_color));
            DrawableCompat.SetTintList(DrawableCompat.Wrap(NextButton.Drawable).Mutate(), ContextCompat.GetColorStateList(Context, Resource.Color.icon_color));
            DrawableCompat.SetTintList(DrawableCompat.Wrap(ReloadButton.Drawable).Mutate(), ContextCompat.GetColorStateList(Context, Resource.Color.icon_color));
            DrawableCompat.SetTintList(DrawableCompat.Wrap(EmployeeButton.Drawable).Mutate(), ContextCompat.GetColorStateList(Context, Resource.Color.icon_color));

            // The same pixel spacing goes to both the layout manager and the item decoration, and
            // the decoration also receives the manager.
            var space = Resources.GetDimensionPixelSize(Resource.Dimension.spacing_small);
            var itemWidth = Resources.GetDimensionPixelSize(Resource.Dimension.time_card_view_default_item_width);
            var manager = new DefaultStaggeredGridLayoutManager(itemWidth, space);
            var decorator = new FixedSpacingItemDecoration(space, manager, -1);

            RecyclerView.SetAdapter(_collectionAdapter);
            RecyclerView.SetLayoutManager(manager);
            RecyclerView.AddItemDecoration(decorator);

            return view;
        }

        protected override void Bind()
        {
            base.Bind();

            B(this.OneWayBind(ViewModel, vm => vm.WeekDescription, v => v.WeekText.Text));
            B(this.OneWayBind(ViewModel, vm => vm.CanShowPreviousWeek, v => v.PrevButton.Visibility));
            B(this.OneWayBind(ViewModel, vm => vm.CanShowNextWeek, v => v.NextButton.Visibility));
            B(this.OneWayBind(ViewModel, vm => vm.CanShowEmployeeMenu, v => v.EmployeeButton.Visibility, new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible)));
            B(this.OneWayBind(ViewModel, vm => vm.WeekStatusLabel, v => v.WeekState.Text));
            B(this.OneWayBind(ViewModel, vm => vm.WeekDescription, v => v.WeekText.Text));
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.ProgressBar.Visibility));
            // The inverted converter turns IsLoading true into Enabled false for each of the four
            // header buttons, so they cannot be tapped until loading ends.
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.PrevButton.Enabled, new BoolToInvertedConverter()));
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.NextButton.Enabled, new BoolToInvertedConverter()));
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.ReloadButton.Enabled, new BoolToInvertedConverter()));
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.EmployeeButton.Enabled, new BoolToInvertedConverter()));

            // Tapping a header button executes the matching view-model command.
            B(this.BindCommand(ViewModel, vm => vm.ReloadCommand, v => v.ReloadButton));
            B(this.BindCommand(ViewModel, vm => vm.ShowPreviousWeekCommand, v => v.PrevButton));
            B(this.BindCommand(ViewModel, vm => vm.ShowNextWeekCommand, v => v.NextButton));
            B(this.BindCommand(ViewModel, vm => vm.ChooseEmployeeCommand, v => v.EmployeeButton));

            // Subscribed here and removed in Unbind, so repeated bind/unbind cycles never stack
            // more than one handler.
            _collectionAdapter.CollectionChanged += CollectionChanged;
        }

        protected override void Unbind()
        {
            base.Unbind();
            _collectionAdapter.CollectionChanged -= CollectionChanged;
        }

        private void CollectionChanged(object sender, CollectionChangedEventArgs args)
        {
            // Any collection change rebinds every visible item at once rather than sending
            // per-item notifications.
            RecyclerView.GetAdapter().NotifyDataSetChanged();
        }

        public int GetItemViewTypeFunc(int position)
        {
            // All items share one view type, so every holder is created the same way and can be
            // reused at any position.
            return 0;
        }

        private RecyclerView.ViewHolder OnCreateViewHolderFunc(ViewGroup parent, int viewType)
        {
            // Setting this fragment as ItemCallBack is how the item view reaches the
            // ITimeCardItemViewCallback methods below.
            return new TimeCardItemViewHolder(new TimeCardItemView(View.Context, parent) { ItemCallBack = this });
        }

        private void OnBindViewHolderAction(RecyclerView.ViewHolder holder, int position)
        {
            // The position indexes ViewModel.Items directly, so the adapter's item count must
            // match that list.
            var item = ViewModel.Items[position];
            var viewHolder = (TimeCardItemViewHolder)holder;
            viewHolder.TimeCardItemView.Update(item, AnalyticsService.Feature.TimeCard);
        }

        private void OnViewDetachedAction(RecyclerView.ViewHolder viewHolder)
        {
            //no-op
        }

        public void OnAddTimePressed(View view)
        {
            // The view must be a direct child of the RecyclerView, that is, an item's root view,
            // for its layout position to be a valid index into ViewModel.Items. Only that item's
            // EmployeeId is passed on.
            var position = RecyclerView.GetChildLayoutPosition(view);
            var item = ViewModel.Items[position];
            ViewModel.AddTimeCommand.Execute(new TimeCardAddTimeEventArgs { EmployeeId = item.EmployeeId });
        }

        public void OnAddMealBreakPressed(EventArgs e)
        {
            // The item view's event args go straight to the command, unlike add-time, which builds
            // its own args from the tapped position.
            ViewModel.AddMealBreakCommand.Execute(e);
        }

        private void StartSizeMonitor(View view)
        {
            // Stopping first means a second start replaces the monitor instead of leaving the old
            // one subscribed.
            StopSizeMonitor();
            _viewSizeChangeMonitor = new ViewSizeChangeMonitor(view);
            _viewSizeChangeMonitor.SizeChanged += SizeChanged;
            _viewSizeChangeMonitor.Start();
        }

        private void StopSizeMonitor()
        {
            // A null field means no monitor is running, so a stop before any start, or a second
            // stop, does nothing.
            if (_viewSizeChangeMonitor == null)
            {
                return;
            }

            // The monitor is stopped and unsubscribed before the field is cleared, so the
            // discarded monitor cannot raise SizeChanged into this fragment.
            _viewSizeChangeMonitor.Stop();
            _viewSizeChangeMonitor.SizeChanged -= SizeChanged;
            _viewSizeChangeMonitor = null;
        }

        private void SizeChanged(object sender, ViewSizeChangeMonitor.SizeChangedEventArgs e)
        {
            // The cast relies on CreateView having installed a DefaultStaggeredGridLayoutManager.
            // The new width and height update its span count, and a full rebind then lays the
            // items out against it.
            var manager = (DefaultStaggeredGridLayoutManager)RecyclerView.GetLayoutManager();
            manager.UpdateSpanCount(e.Width, e.Height);
            RecyclerView.GetAdapter().NotifyDataSetChanged();
        }

        /// <summary>
        /// These overrides only delegate to the base class. The Export attributes expose them to
        /// Java under the given names.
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

        public void OnDeleteTimePressed(EventArgs e)
        {
            ViewModel.DeleteTimeCommand.Execute(e);
        }

        public void OnEditTimePressed(EventArgs e)
        {
            ViewModel.EditTimeCommand.Execute(e);
        }

        public class TimeCardItemViewHolder : RecyclerView.ViewHolder
        {
            public TimeCardItemView TimeCardItemView { get; }
            public ImageView AddTimeImageView { get; private set; }
            public TextView AddTimeText { get; private set; }

            /// <summary>
            /// The holder wraps the item view's root View and keeps references to the item view and
            /// its add-time button and text.
            /// </summary>
            public TimeCardItemViewHolder(TimeCardItemView view) : base(view.View)
            {
                TimeCardItemView = view;
                AddTimeImageView = view.AddTimeButton;
                AddTimeText = view.AddTimeText;
            }
        }
    }
}
