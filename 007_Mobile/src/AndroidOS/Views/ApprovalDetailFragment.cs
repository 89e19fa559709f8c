/*
 * Shows a progress bar, a week caption and a grid of time card items taken from
 * ApprovalDetailViewModel. The adapter is built once in OnCreate and attached to the RecyclerView
 * in CreateView. Bind wires the view model properties and the adapter's CollectionChanged event,
 * and Unbind removes that handler again. Between OnStart and OnStop a size monitor on the root
 * view recalculates the staggered grid's span count and rebinds every item. Each row reuses
 * TimeCardFragment's view holder and TimeCardItemView, updated with the Approval analytics
 * feature, and the Home menu item runs the view model's DismissCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Fabric.Services;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using System.Linq.Expressions;
using LinearLayoutManager = AndroidX.RecyclerView.Widget.LinearLayoutManager;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.ApprovalDetailFragment")]
public class ApprovalDetailFragment : BaseFragment<ApprovalDetailViewModel>
{
    /// <summary>
    /// Created once in OnCreate and attached to each RecyclerView that CreateView builds, so one
    /// adapter instance outlives view recreation.
    /// </summary>
    RecyclerViewViewModelAdapter<TimeCardItem> _collectionAdapter = null;
    /// <summary>
    /// Non-null only between StartSizeMonitor and StopSizeMonitor, which OnStart and OnStop call.
    /// </summary>
    ViewSizeChangeMonitor _viewSizeChangeMonitor = null;

    public ProgressBar ProgressBar { get; private set; }
    public TextView WeekText { get; set; }
    public RecyclerView RecyclerView { get; private set; }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Without this, the fragment gets no menu callbacks, so OnOptionsItemSelected would never
        // see the Home item.
        HasOptionsMenu = true;

        // On Create is better since it avoids troubles on device rotation, and Startup view to Main View change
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

        // Detaches the adapter from the last RecyclerView so the fragment-owned adapter is no
        // longer held by that view.
        RecyclerView.SetAdapter(null);
    }

    protected override View CreateView(LayoutInflater inflater, ViewGroup container)
    {
        View view = inflater.Inflate(Mobile.AndroidOS.Resource.Layout.ApprovalDetailView, container, false);

        ProgressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

        WeekText = view.FindViewById<TextView>(Resource.Id.weekText);
        RecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);

        // The same pixel width sets the grid's column size and the spacing decoration, so spacing
        // stays consistent with the columns.
        var columnSpan = Resources.GetDimensionPixelSize(Resource.Dimension.timecard_column_span);
        // Starts from resource dimensions; SizeChanged later calls UpdateSpanCount with the
        // measured width and height.
        var mgr = new DefaultStaggeredGridLayoutManager(Resources.GetDimensionPixelSize(Resource.Dimension.screen_size_break), columnSpan);
        var decoration = new FixedSpacingItemDecoration(columnSpan, mgr);

        RecyclerView.SetAdapter(_collectionAdapter);
        RecyclerView.SetLayoutManager(mgr);
        RecyclerView.AddItemDecoration(decoration);

        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        B(this.OneWayBind(ViewModel,
            vm => vm.IsLoading,
            v => v.ProgressBar.Visibility));

        B(this.OneWayBind(ViewModel,
            vm => vm.WeekText,
            v => v.WeekText.Text));

        // Need to update the holders because it will contain an array of subitems
        _collectionAdapter.CollectionChanged += CollectionChanged;
    }

    protected override void Unbind()
    {
        base.Unbind();

        // Mirrors the subscription in Bind so repeated Bind and Unbind cycles never stack
        // handlers.
        _collectionAdapter.CollectionChanged -= CollectionChanged;
    }

    void CollectionChanged(object sender, CollectionChangedEventArgs args)
    {
        // A full refresh rather than per-item notifications, because each holder shows an array of
        // subitems that may all change.
        RecyclerView.GetAdapter().NotifyDataSetChanged();
    }

    public int GetItemViewTypeFunc(int position)
    {
        // A single view type, so every holder is the TimeCardItemViewHolder that
        // OnBindViewHolderAction casts to.
        return 0;
    }

    RecyclerView.ViewHolder OnCreateViewHolderFunc(ViewGroup parent, int viewType)
    {
        // Uses the fragment's View, so holders can only be created after CreateView has returned a
        // view.
        var viewHolder = new TimeCardFragment.TimeCardItemViewHolder(new TimeCardItemView(View.Context, parent));
        return viewHolder;
    }

    void OnBindViewHolderAction(RecyclerView.ViewHolder holder, int position)
    {
        // The position indexes ViewModel.Items directly, so the adapter's item count must match
        // that list.
        var item = ViewModel.Items[position];
        ((TimeCardFragment.TimeCardItemViewHolder)holder).TimeCardItemView.Update(item, AnalyticsService.Feature.Approval);
    }

    void OnViewDetachedAction(RecyclerView.ViewHolder viewHolder)
    {
    }

    void StartSizeMonitor(View view)
    {
        // Stopping first leaves at most one monitor subscribed to SizeChanged, even if this runs
        // twice in a row.
        StopSizeMonitor();

        _viewSizeChangeMonitor = new ViewSizeChangeMonitor(view);
        _viewSizeChangeMonitor.SizeChanged += SizeChanged;
        _viewSizeChangeMonitor.Start();
    }

    void StopSizeMonitor()
    {
        if (_viewSizeChangeMonitor != null)
        {
            _viewSizeChangeMonitor.Stop();
            _viewSizeChangeMonitor.SizeChanged -= SizeChanged;
            _viewSizeChangeMonitor = null;
        }
    }

    void SizeChanged(object sender, ViewSizeChangeMonitor.SizeChangedEventArgs e)
    {
        ((DefaultStaggeredGridLayoutManager)RecyclerView.GetLayoutManager()).UpdateSpanCount(e.Width, e.Height);
        // Items are rebound after the span count changes so they lay out for the new column count.
        RecyclerView.GetAdapter().NotifyDataSetChanged();
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        // The Home (up) button dismisses through the view model, and the base class still gets the
        // item afterwards.
        if (item.ItemId == Android.Resource.Id.Home)
        {
            ViewModel.DismissCommand.Execute(null);
        }
        return base.OnOptionsItemSelected(item);
    }

    /// <summary>
    /// Export exposes the method to Java under this name; the override only forwards to the base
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
}
