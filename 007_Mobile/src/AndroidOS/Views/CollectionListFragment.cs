/*
 * Shows a list of collections in which tapping a row runs the view model's ShowItemCommand for
 * that row's item. As in the detail screen, CreateView builds a RecyclerView whose adapter calls
 * back into this fragment to create holders and to bind them from ViewModel.Items by position.
 * Bind shows either the empty message or the list, never both, and subscribes to the adapter's
 * CollectionChanged event so any change redraws the whole list; Unbind removes that subscription,
 * so the two calls have to stay paired. OnCreate also sets an inherited flag before any view
 * exists.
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

[Register("mobile.androidos.views.CollectionListFragment")]
public class CollectionListFragment : BaseFragment<CollectionListViewModel>
{
    #region Properties

    RecyclerView? ItemsRecyclerView { get; set; }
    TextView? EmptyTextView { get; set; }
    RecyclerViewViewModelAdapter<CollectionListItem> CollectionListViewAdapter { get; set; }

    #endregion Properties

    #region View Events

    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Set after the base OnCreate has run; what _alwaysUpdate controls is decided in the base
        // fragment.
        _alwaysUpdate = true;
    }

    #endregion View events

    #region View Methods

    protected override View? CreateView(LayoutInflater inflater, ViewGroup? container)
    {
        View view = inflater.Inflate(Resource.Layout.fragment_collection_list, container, false)!;
        ItemsRecyclerView = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.fragment_collection_list_recyclerview);
        EmptyTextView = view.FindViewById<TextView>(Resource.Id.fragment_collection_list_empty_textview);

        // Every row gets view type 0, so one holder class and one row layout serve the whole list.
        CollectionListViewAdapter = new RecyclerViewViewModelAdapter<CollectionListItem>(ViewModel!)
        {
            OnBindViewHolderAction = OnBindViewHolderAction,
            OnCreateViewHolderFunc = CreateCollectionItemViewHolderFunc,
            GetItemViewTypeFunc = _ => 0
        };

        // Vertical by default; the divider below takes its orientation from this manager.
        var layoutManager = new LinearLayoutManager(Context!);

        ItemsRecyclerView!.SetLayoutManager(layoutManager);
        ItemsRecyclerView.SetAdapter(CollectionListViewAdapter);

        // Add divider
        DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(Context!, layoutManager!.Orientation);
        ItemsRecyclerView.AddItemDecoration(dividerItemDecoration);

        return view;
    }

    protected override void Bind()
    {
        base.Bind();

        // Bind to ViewModel empty message
        this.Bind(ViewModel!, vm => vm.EmptyMessage, v => v.EmptyTextView!.Text);

        // Bind to ViewModel ItemsList Empty to control
        // text and list view visiblity
        this.OneWayBind(ViewModel!, vm => vm.IsItemsListEmpty, v => v.EmptyTextView!.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Gone, ViewStates.Visible));
        this.OneWayBind(ViewModel!, vm => vm.IsItemsListEmpty, v => v.ItemsRecyclerView!.Visibility,
            vmToViewConverterOverride: new BoolToViewStatesConverter(ViewStates.Visible, ViewStates.Gone));

        // Subscribing here and unsubscribing in Unbind keeps exactly one handler attached across
        // rebinds.
        CollectionListViewAdapter.CollectionChanged += CollectionChanged;
    }

    protected override void Unbind()
    {
        base.Unbind();

        CollectionListViewAdapter.CollectionChanged -= CollectionChanged;
    }

    private RecyclerView.ViewHolder CreateCollectionItemViewHolderFunc(ViewGroup parent, int viewType)
    {
        var view = LayoutInflater.From(Context)!.Inflate(Resource.Layout.list_item_collection, parent, false)!;
        var holder = new CollectionListItemViewHolder(view)!;
        // The handler captures the holder, not a position, and reads holder.Item when clicked, so
        // a recycled holder reports whichever item was most recently bound to it.
        view.Click += (s,e) =>
        {
            ViewModel!.ShowItemCommand.Execute(holder.Item);
        };

        return holder;
    }

    private void OnBindViewHolderAction(RecyclerView.ViewHolder holder, int position)
    {
        var item = ViewModel!.Items[position];
        var itemViewHolder = holder as CollectionListItemViewHolder;
        itemViewHolder!.Update(item);
    }

    /// <summary>
    /// Whatever the event arguments describe, every row is rebound, because NotifyDataSetChanged
    /// gives RecyclerView no detail about which items changed.
    /// </summary>
    private void CollectionChanged(object? sender, CollectionChangedEventArgs args)
    {
        // Regenerate ItemsList
        this.ItemsRecyclerView!.GetAdapter()!.NotifyDataSetChanged();
    }

    #endregion View Methods

    #region View Model Methods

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
    public class CollectionListItemViewHolder : RecyclerView.ViewHolder
    {
        public ImageView? ImageView { get; }
        public TextView? TitleTextView { get; }
        public TextView? SubtitleTextView { get; }
        /// <summary>
        /// Set by Update and read by the row's click handler; it stays unset until the holder is
        /// first bound.
        /// </summary>
        public CollectionListItem Item { get; set; }

        public CollectionListItemViewHolder(View view) : base(view)
        {
            ImageView = view.FindViewById<ImageView>(Resource.Id.list_item_collection_image);
            TitleTextView = view.FindViewById<TextView>(Resource.Id.list_item_data_title);
            SubtitleTextView = view.FindViewById<TextView>(Resource.Id.list_item_data_subtitle);
        }

        public void Update(CollectionListItem item)
        {
            Item = item;
            var context = TitleTextView!.Context;
            // The drawable is resolved by name at run time, so an ImageName of x looks up the
            // drawable resource x in this package, and GetIdentifier returns 0 when no such
            // drawable exists.
            var resourceId = context.Resources!.GetIdentifier(item.ImageName, "drawable", context.PackageName);
            ImageView!.SetImageResource(resourceId);
            TitleTextView!.Text = item.Title;
            SubtitleTextView!.Text = item.Subtitle;
        }
    }
}
