/*
 * Shows the detail of one collection: a header of timestamp, job clock name, battery status and
 * record count, plus a scrolling list of collected data rows. CreateView inflates the layout,
 * caches every view it needs and attaches an adapter whose create and bind callbacks are the
 * fragment's own private methods, and those methods read rows from ViewModel.Items by position.
 * Bind then connects view model properties to the cached views with ReactiveUI, so CreateView has
 * to run before Bind, because each binding dereferences a cached view with the null-forgiving
 * operator. The three exported methods only pass through to the base fragment.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Java.Interop;
using ReactiveUI;
using AndroidX.RecyclerView.Widget;
using Mobile.AndroidOS.ValueConverters;

namespace Mobile.AndroidOS.Views;

[Register("mobile.androidos.views.CollectionDetailFragment")]
public class CollectionDetailFragment : BaseFragment<CollectionDetailViewModel>
{
    #region Properties

    /// <summary>
    /// Each view reference stays null until CreateView looks it up, and FindViewById also yields
    /// null when the id is absent from the inflated layout.
    /// </summary>
    TextView? TimestampTextView { get; set; }
    TextView? JobClockNameTextView { get; set; }
    TextView? BatteryStatusTextView { get; set; }
    TextView? RecordCountTextView { get; set; }
    RecyclerView? ItemsRecyclerView { get; set; }
    TextView? EmptyTextView { get; set; }
    TextView? DateHeadingTextView { get; set; }
    TextView? BatteryHeadingTextView { get; set; }
    TextView? CollectedHeadingTextView { get; set; }
    TextView? RecordsHeadingTextView { get; set; }

    /// <summary>
    /// Assigned only in CreateView; until then it holds no adapter even though it is declared
    /// non-nullable.
    /// </summary>
    RecyclerViewViewModelAdapter<CollectionDetailItem> CollectionDetailViewAdapter { get; set; }

    #endregion Properties

    #region View Methods

    protected override View? CreateView(LayoutInflater inflater, ViewGroup? container)
    {
        // Passing false for attachToRoot uses the container only for layout parameters, so the
        // inflated tree is returned rather than added to the container here.
        View view = inflater.Inflate(Resource.Layout.fragment_collection_detail, container, false)!;
        TimestampTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_timestamp);
        JobClockNameTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_jobclock_name);
        BatteryStatusTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_battery_status);
        RecordCountTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_record_count);
        ItemsRecyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.fragment_collection_detail_items_recyclerview);
        EmptyTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_empty_textview);
        DateHeadingTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_date_heading_textview);
        BatteryHeadingTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_battery_heading_textview);
        CollectedHeadingTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_collected_heading_textview);
        RecordsHeadingTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_detail_records_heading_textview);

        // GetItemViewTypeFunc answers 0 for every position, so all rows share one view type and
        // CreateCollectionItemViewHolderFunc can ignore its viewType argument.
        CollectionDetailViewAdapter = new RecyclerViewViewModelAdapter<CollectionDetailItem>(ViewModel!)
        {
            OnBindViewHolderAction = CollectionItemViewHolderAction,
            OnCreateViewHolderFunc = CreateCollectionItemViewHolderFunc,
            GetItemViewTypeFunc = _ => 0
        };

        // A LinearLayoutManager built from a context alone lays rows out vertically, and the
        // divider below reads that same orientation so its lines fall between rows.
        LinearLayoutManager layoutManager = new LinearLayoutManager(Context!);
        ItemsRecyclerView!.SetLayoutManager(layoutManager);
        ItemsRecyclerView.SetAdapter(CollectionDetailViewAdapter);

        // Add divider
        DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(Context!, layoutManager!.Orientation);
        ItemsRecyclerView.AddItemDecoration(dividerItemDecoration);

        return view;
    }

    /// <summary>
    /// Text bindings here are two-way Bind calls, while visibility uses OneWayBind; with no
    /// converter override, turning IsItemsListEmpty into a ViewStates value is left to whichever
    /// converter ReactiveUI finds registered.
    /// </summary>
    protected override void Bind()
    {
        base.Bind();

        // Bind to ViewModel empty message
        this.Bind(ViewModel!, vm => vm.EmptyMessage, v => v.EmptyTextView!.Text);

        // Bind to ViewModel ItemsList Empty to control
        // text visiblity
        this.OneWayBind(ViewModel!, vm => vm.IsItemsListEmpty, v => v.EmptyTextView!.Visibility);

        // Bind header and content fields
        this.Bind(ViewModel!, vm => vm.Timestamp, v => v.TimestampTextView!.Text);
        this.Bind(ViewModel!, vm => vm.JobClockName, v => v.JobClockNameTextView!.Text);
        this.Bind(ViewModel!, vm => vm.BatteryStatus, v => v.BatteryStatusTextView!.Text);
        this.Bind(ViewModel!, vm => vm.RecordCount, v => v.RecordCountTextView!.Text);
        this.Bind(ViewModel!, vm => vm.DateHeadingText, v => v.DateHeadingTextView!.Text);
        this.Bind(ViewModel!, vm => vm.BatteryHeadingText, v => v.BatteryHeadingTextView!.Text);
        this.Bind(ViewModel!, vm => vm.CollectedHeadingText, v => v.CollectedHeadingTextView!.Text);
        this.Bind(ViewModel!, vm => vm.RecordsHeadingText, v => v.RecordsHeadingTextView!.Text);
    }

    /// <summary>
    /// Every row uses the list_item_collected_data layout, inflated against the RecyclerView parent
    /// without attaching it, as RecyclerView requires.
    /// </summary>
    private RecyclerView.ViewHolder CreateCollectionItemViewHolderFunc(ViewGroup parent, int viewType)
    {
        var view = LayoutInflater.From(Context)!.Inflate(Resource.Layout.list_item_collected_data, parent, false)!;
        return new CollectionDetailItemViewHolder(view)!;
    }

    /// <summary>
    /// The position indexes ViewModel.Items directly, so the adapter's item count must agree with
    /// that list; a holder of any other type would make the cast yield null and fail at Update.
    /// </summary>
    private void CollectionItemViewHolderAction(RecyclerView.ViewHolder holder, int position)
    {
        CollectionDetailItemViewHolder itemViewHolder = (holder as CollectionDetailItemViewHolder)!;
        var item = ViewModel!.Items[position];
        itemViewHolder.Update(item);
    }

    #endregion View Methods

    #region View Model Methods

    /// <summary>
    /// Export makes this callable from Java under the name viewModelId; the result comes entirely
    /// from the base fragment.
    /// </summary>
    [Export("viewModelId")]
    public override string? ViewModelId()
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

    #endregion View Model Methods

    /// <summary>
    /// Caches the title and subtitle views of one row so rebinding a recycled row needs no further
    /// lookups.
    /// </summary>
    public class CollectionDetailItemViewHolder : RecyclerView.ViewHolder
    {
        public CollectionDetailItem CollectionItemView { get; }
        public TextView? TitleTextView { get; }
        public TextView? SubtitleTextView { get; }

        public CollectionDetailItemViewHolder(View view) : base(view)
        {
            TitleTextView = view.FindViewById<TextView>(Resource.Id.list_item_data_title);
            SubtitleTextView = view.FindViewById<TextView>(Resource.Id.list_item_data_subtitle);
        }

        /// <summary>
        /// Copies the item's Title and Subtitle into the cached views; the holder keeps no
        /// reference to the item itself.
        /// </summary>
        public void Update(CollectionDetailItem item)
        {
            TitleTextView!.Text = item.Title;
            SubtitleTextView!.Text = item.Subtitle;
        }
    }
}
