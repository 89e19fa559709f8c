/*
 * Shows the schedule screen: a RecyclerView of employee schedule cards in a staggered grid, with a
 * date range label, a loading spinner, and reload and choose-employee buttons, all bound to
 * ScheduleViewModel. The adapter is built from the view model in OnCreate and attached in
 * CreateView; its CollectionChanged is hooked in Bind and unhooked in Unbind. Every collection
 * change causes a full redraw. The fragment is the clock-in and shift-details callback for every
 * card it creates, so taps in shift rows reach the view model's commands. Between OnStart and
 * OnStop a size monitor recomputes the grid's span count whenever the view changes size.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Fabric.Base;
using Fabric.Services;
using Fabric.ViewModels;
using Fabric.ViewModels.Schedule;
using Java.Interop;
using ReactiveUI;
using Splat;

namespace Mobile.AndroidOS.Views
{
    [global::Android.Runtime.Register("mobile.androidos.views.ScheduleFragment")]
    public class ScheduleFragment : BaseFragment<ScheduleViewModel>, IClockInCallback, IShiftDetailsCallback
    {
        private RecyclerView RecyclerView { get; set; }
        private ProgressBar ProgressBar { get; set; }
        private ImageButton ReloadButton { get; set; }
        private ImageButton EmployeeButton { get; set; }
        private TextView DateRangeLabel { get; set; }
        /// <summary>
        /// Created in OnCreate because it needs ViewModel. CreateView, Bind and Unbind all assume
        /// it already exists.
        /// </summary>
        private RecyclerViewViewModelAdapter<ScheduleEmployeeModel> _collectionAdapter;
        private ViewSizeChangeMonitor _viewSizeChangeMonitor;

        /// <summary>
        /// Wraps a ScheduleEmployeeView, so each recycler item is a whole employee card and binding
        /// calls that card's Update.
        /// </summary>
        public class ScheduleDayViewHolder : RecyclerView.ViewHolder
        {
            public ScheduleEmployeeView ScheduleEmployeeView { get; }

            public ScheduleDayViewHolder(ScheduleEmployeeView view) : base(view.View)
            {
                ScheduleEmployeeView = view;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The adapter delegates view types, holder creation, binding and detach handling to
            // the four methods of this fragment given here.
            _collectionAdapter = new RecyclerViewViewModelAdapter<ScheduleEmployeeModel>(ViewModel)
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
            // StartSizeMonitor first stops any monitor already running, so a repeated OnStart
            // still leaves only one subscription.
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
            // Removes the RecyclerView's reference to the adapter, which is kept in a field of
            // this fragment.
            RecyclerView.SetAdapter(null);
        }

        protected override View CreateView(LayoutInflater inflater, ViewGroup container)
        {
            var view = inflater.Inflate(Resource.Layout.ScheduleList, container, false);

            RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.ScheduleRecyclerView);
            ProgressBar = view.FindViewById<ProgressBar>(Resource.Id.ScheduleProgressBar);
            ReloadButton = view.FindViewById<ImageButton>(Resource.Id.ScheduleRefreshImageButton);
            EmployeeButton = view.FindViewById<ImageButton>(Resource.Id.ScheduleNameImageButton);
            DateRangeLabel = view.FindViewById<TextView>(Resource.Id.ScheduleListDateRangeTextView);

            // Both icons are tinted on mutated copies, so the shared drawable resources stay
            // untinted. A color state list is resolved against each button's current state,
            // including the enabled state bound in Bind.
            DrawableCompat.SetTintList(
                DrawableCompat.Wrap(ReloadButton.Drawable).Mutate(),
                ContextCompat.GetColorStateList(Context, Resource.Color.primaryText));
            DrawableCompat.SetTintList(
                DrawableCompat.Wrap(EmployeeButton.Drawable).Mutate(),
                ContextCompat.GetColorStateList(Context, Resource.Color.primaryText));

            // The same spacing goes to both the layout manager and the decoration, so the span
            // calculation and the gaps drawn between items use one value.
            var decorationSpacing = Resources.GetDimensionPixelSize(Resource.Dimension.spacing_56);
            var layoutManager = new DefaultStaggeredGridLayoutManager(Resources.GetDimensionPixelSize(Resource.Dimension.viewSizeChange_recyclerView_spanWidth), decorationSpacing);
            var decoration = new FixedSpacingItemDecoration(decorationSpacing, layoutManager, -1);

            RecyclerView.SetAdapter(_collectionAdapter);
            RecyclerView.SetLayoutManager(layoutManager);
            RecyclerView.AddItemDecoration(decoration);

            return view;
        }

        protected override void Bind()
        {
            base.Bind();

            B(this.OneWayBind(ViewModel, vm => vm.DateRangeText, v => v.DateRangeLabel.Text));

            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.ProgressBar.Visibility));
            // The inverted converter disables Reload and choose-employee while IsLoading is true
            // and enables them when it turns false.
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.ReloadButton.Enabled, new Mobile.Shared.ValueConverters.BoolToInvertedConverter()));
            B(this.OneWayBind(ViewModel, vm => vm.IsLoading, v => v.EmployeeButton.Enabled, new Mobile.Shared.ValueConverters.BoolToInvertedConverter()));

            B(this.BindCommand(ViewModel, vm => vm.ReloadCommand, v => v.ReloadButton));
            B(this.BindCommand(ViewModel, vm => vm.ChooseEmployeesCommand, v => v.EmployeeButton));

            // Subscribed here and removed in Unbind, so repeated bind cycles do not add the
            // handler more than once.
            _collectionAdapter.CollectionChanged += CollectionChanged;
        }

        protected override void Unbind()
        {
            base.Unbind();
            _collectionAdapter.CollectionChanged -= CollectionChanged;
        }

        void CollectionChanged(object sender, CollectionChangedEventArgs args)
        {
            // Redraws every row whatever kind of change happened, instead of sending notifications
            // per item.
            RecyclerView.GetAdapter().NotifyDataSetChanged();
        }

        public int GetItemViewTypeFunc(int position)
        {
            // Every row uses view type 0, so any holder can be rebound to any position.
            return 0;
        }

        private RecyclerView.ViewHolder OnCreateViewHolderFunc(ViewGroup parent, int viewType)
        {
            // Each new card gets this fragment as both callbacks. The card passes them on to its
            // day views, which pass them to their shift rows.
            return new ScheduleDayViewHolder(new ScheduleEmployeeView(View.Context, parent)
            {
                ClockInCallback = this,
                ShiftDetailsCallback = this
            });
        }

        /// <summary>
        /// Reached from a ScheduleShiftView's clock-in button through its day and employee views.
        /// It packs the shift's location and cost code into the command parameter.
        /// </summary>
        public void OnClockInPressed(string locationName, Guid locationId, string costCodeName, Guid costCodeId)
        {
            ViewModel.ClockInCommand.Execute(new ClockInParameters
            {
                LocationName = locationName,
                LocationId = locationId,
                CostCodeName = costCodeName,
                CostCodeId = costCodeId
            });
        }

        /// <summary>
        /// Forwards the location details built by a shift row's details button to the view model
        /// without changing them.
        /// </summary>
        public void OnShiftDetailsPressed(ShiftDetailsParameters shiftDetailsParameters)
        {
            ViewModel.ShowDetailsCommand.Execute(shiftDetailsParameters);
        }

        private void OnBindViewHolderAction(RecyclerView.ViewHolder holder, int position)
        {
            // Indexes ViewModel.Items with the adapter position, so the adapter's item count has
            // to follow the same list.
            var item = ViewModel.Items[position];
            ((ScheduleDayViewHolder)holder).ScheduleEmployeeView.Update(item);
        }

        private void OnViewDetachedAction(RecyclerView.ViewHolder viewHolder)
        {
        }

        // ** Size Changes ** //
        private void StartSizeMonitor(View view)
        {
            // Clearing any old monitor first keeps SizeChanged from being subscribed twice.
            StopSizeMonitor();

            _viewSizeChangeMonitor = new ViewSizeChangeMonitor(view);
            _viewSizeChangeMonitor.SizeChanged += SizeChanged;
            _viewSizeChangeMonitor.Start();
        }

        private void StopSizeMonitor()
        {
            // Does nothing when no monitor is running, so both OnStop and StartSizeMonitor can
            // call it unconditionally.
            if (_viewSizeChangeMonitor != null)
            {
                _viewSizeChangeMonitor.Stop();
                _viewSizeChangeMonitor.SizeChanged -= SizeChanged;
                _viewSizeChangeMonitor = null;
            }
        }

        /// <summary>
        /// Recomputes the span count from the new width and height, then redraws every row so the
        /// cards lay out in the new columns.
        /// </summary>
        private void SizeChanged(object sender, ViewSizeChangeMonitor.SizeChangedEventArgs e)
        {
            ((DefaultStaggeredGridLayoutManager)RecyclerView.GetLayoutManager())
                .UpdateSpanCount(e.Width, e.Height);
            RecyclerView.GetAdapter().NotifyDataSetChanged();
        }

        /// <summary>
        /// Export publishes these methods to Java under the given names. Each override just calls
        /// the base implementation.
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
    }
}
