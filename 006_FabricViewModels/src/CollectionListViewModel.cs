/*
 * Lists every locally stored collection session, newest first, and opens the detail screen for the
 * tapped one. Update rebuilds the whole list from the session store. It runs on InitialUpdate and
 * again whenever a synchronizer-complete notification arrives while the view is bound. Bind
 * subscribes and keeps the token that Unbind needs to unsubscribe, so Unbind must follow a
 * matching Bind. Each row carries its session id, which ShowItem passes as the "sessionId" extra
 * that the detail view model uses to find the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.JobClock;
using ReactiveUI;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    /// <summary>
    /// One row of the session list. Id holds the session's id, and ImageName selects the sent or
    /// unsent icon.
    /// </summary>
    public class CollectionListItem
    {
        public CollectionListItem()
        {
        }

        public CollectionListItem(Guid id, string imageName, string title, string subtitle)
        {
            Id = id;
            ImageName = imageName;
            Title = title;
            Subtitle = subtitle;
        }

        public Guid Id { get; set; }

        public string ImageName { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }
    }

	/// <summary>
	/// A view model for the Collection List screen.
    /// </summary>
    public class CollectionListViewModel : BaseViewModel, IListableViewModel<CollectionListItem>
    {
        ObservableList<CollectionListItem> _items;
        /// <summary>
        /// The list of items for this screen.
        /// </summary>
        public ObservableList<CollectionListItem> Items
        {
            get { return _items; }
            set { this.RaiseAndSetIfChanged(ref _items, value, "Items"); }
        }

        bool _isItemsListVisible;
        /// <summary>
        /// Determines if the items list is empty or not.
        /// </summary>
        public bool IsItemsListEmpty
        {
            get { return _isItemsListVisible; }
            set { this.RaiseAndSetIfChanged(ref _isItemsListVisible, value, "IsItemsListEmpty"); }
        }

        string _emptyMessage;
        /// <summary>
        /// The empty message for the item list.
        /// </summary>
        public string EmptyMessage
        {
            get { return _emptyMessage; }
            set { this.RaiseAndSetIfChanged(ref _emptyMessage, value, "EmptyMessage"); }
        }

        public RelayCommand<CollectionListItem> ShowItemCommand { get; private set; }

        readonly IAnalyticsService _analyticsService;
        readonly IJobClockSessionLocalDataProvider _jobClockSessionLocalDataProvider;
        readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        readonly INotificationService _notificationService;
        /// <summary>
        /// Holds the subscription token from Bind, which Unbind passes back to unsubscribe.
        /// </summary>
        Guid _token;

        /// <summary>
        /// Initializes a new instance of the <see cref="Fabric.ViewModels.CollectionListViewModel"/> class.
        /// </summary>
        public CollectionListViewModel(IAnalyticsService analyticsService,
                                       IJobClockSessionLocalDataProvider jobClockSessionLocalDataProvider,
                                       IJobClockLocalDataProvider jobClockLocalDataProvider,
                                       ILocalizationService localizationService,
                                       INotificationService notificationService,
                                       ISessionService sessionService)
            : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _jobClockSessionLocalDataProvider = jobClockSessionLocalDataProvider;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _notificationService = notificationService;
            _items = new ObservableList<CollectionListItem>();
            ShowItemCommand = new RelayCommand<CollectionListItem>(ShowItem);
            EmptyMessage = L("No collections");
        }

        public override void Bind()
        {
            base.Bind();
            _analyticsService.Show(AnalyticsService.Feature.JobClockCollectionList);
            // When a sync completes, the list is rebuilt from the store so it shows the current
            // state of the stored sessions.
            _token = _notificationService.Subscribe("com.mitato.mobile.net.Synchronizer.COMPLETE", data => { Update(); });
        }

        public override void Unbind()
        {
            base.Unbind();
            _notificationService.Unsubscribe(_token);
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();
            Update();
        }

        public override void Update()
        {
            base.Update();

            var list = new List<CollectionListItem>();
            // The newest session comes first; each pass reads the store again and builds a fresh
            // list.
            var sessions = _jobClockSessionLocalDataProvider.Get().OrderByDescending(x => x.Timestamp);
            foreach (var session in sessions)
            {
                var jobClockName = session.Serial;
                // Same naming rule as the detail screen: "LocationName (Serial)" when a job clock
                // with this serial was issued before the session time, otherwise the serial alone.
                var jobClocks = _jobClockLocalDataProvider.FindBySerialIfIssuedBefore(session.Serial, session.Timestamp);
                var jobClock = System.Linq.Enumerable.FirstOrDefault(jobClocks);
                if (jobClock != null)
                {
                    jobClockName = jobClock.LocationName + " (" + session.Serial + ")";
                }
                var subtitle = string.Empty;
                // Only Keytab records are counted; for example, three of them give "3 time
                // records, " followed by the formatted session time.
                var count = session.Records.Count(x => x.Type == RecordType.Keytab);
                if (count == 1)
                {
                    subtitle = L("1 time record, {0}", _localizationService.PreciseTimeWithDate(session.Timestamp));
                }
                else
                {
                    subtitle = L("{0} time records, {1}", count, _localizationService.PreciseTimeWithDate(session.Timestamp));
                }

                list.Add(new CollectionListItem
                    {
                        Id = session.Id,
                        ImageName = session.IsSent ? "ic_jobclockreader_list_sent" : "ic_jobclockreader_list_unsent",
                        Title = jobClockName,
                        Subtitle = subtitle
                    });
            }

            // The rows are replaced as one batch in the existing list, and the empty flag is set
            // after it is filled.
            Items.BeginUpdate();
            Items.Set(list);
            Items.CommitUpdate();
            IsItemsListEmpty = !list.Any();
        }

        void ShowItem(CollectionListItem item)
        {
            // The tap is recorded in analytics before the detail screen is presented with the
            // row's session id.
            _analyticsService.Tap(AnalyticsService.Feature.JobClockCollectionList, AnalyticsService.Property.TimeRecord);
            _navigationService.Present(Id, Screen.CollectionDetail, Extras.Create("sessionId", item.Id));
        }
    }
}
