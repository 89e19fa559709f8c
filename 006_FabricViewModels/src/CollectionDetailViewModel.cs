/*
 * Builds the detail screen for one stored collection session, chosen by the "sessionId" extra. The
 * constructor sets the fixed headings and the empty message. InitialUpdate finds the session,
 * derives a job clock display name from the local job clock store, and formats the timestamp,
 * record count and battery state. It then fills Items with one row per record, newest first.
 * Keytab records are titled with a name looked up in the keytab store as of the session time,
 * falling back to the serial, and other records with a localized event name from
 * NameForRecordType.
 */
using System;
using Fabric.Services.Data.JobClock;
using Fabric.Services;
using ReactiveUI;
using Fabric.Services.Data.Keytab;
using System.Collections.Generic;
using System.Linq;
using Fabric.Model.DataObjects;
using Fabric.Services.Data.UserSession;

namespace Fabric.ViewModels
{
    /// <summary>
    /// One row of the detail list: Title is a keytab name, keytab serial or event name, and
    /// Subtitle is the record's formatted time.
    /// </summary>
    public class CollectionDetailItem
    {
        public CollectionDetailItem(string title = null, string subtitle = null)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }
    }

	/// <summary>
	/// A view model for the Collection Detail screen.
	/// </summary>
    public class CollectionDetailViewModel : BaseViewModel, IListableViewModel<CollectionDetailItem>
    {
        string _timestamp;
		public string Timestamp
		{
			get { return _timestamp; }
			set { this.RaiseAndSetIfChanged(ref _timestamp, value, "Timestamp"); }
		}

        string _jobClockName;
		public string JobClockName
		{
			get { return _jobClockName; }
			set { this.RaiseAndSetIfChanged(ref _jobClockName, value, "JobClockName"); }
		}

        string _batteryStatus;
        public string BatteryStatus
        {
            get { return _batteryStatus; }
            set { this.RaiseAndSetIfChanged(ref _batteryStatus, value, "BatteryStatus"); }
        }

        string _recordCount;
		public string RecordCount
		{
			get { return _recordCount; }
			set { this.RaiseAndSetIfChanged(ref _recordCount, value, "RecordCount"); }
		}

        ObservableList<CollectionDetailItem> _items;
        /// <summary>
        /// The list of items for this screen.
        /// </summary>
        public ObservableList<CollectionDetailItem> Items
        {
            get { return _items; }
            set { this.RaiseAndSetIfChanged(ref _items, value, "Items"); }
        }

        /// <summary>
        /// Backs IsItemsListEmpty; it is true when the session produced no rows.
        /// </summary>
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

        string _dateHeadingText;
        /// <summary>
        /// The date heading.
        /// </summary>
        public string DateHeadingText
        {
            get { return _dateHeadingText; }
            set { this.RaiseAndSetIfChanged(ref _dateHeadingText, value, "DateHeadingText"); }
        }

        string _batteryHeadingText;
        /// <summary>
        /// The battery heading.
        /// </summary>
        public string BatteryHeadingText
        {
            get { return _batteryHeadingText; }
            set { this.RaiseAndSetIfChanged(ref _batteryHeadingText, value, "BatteryHeadingText"); }
        }

        string _collectedHeadingText;
        /// <summary>
        /// The collected heading.
        /// </summary>
        public string CollectedHeadingText
        {
            get { return _collectedHeadingText; }
            set { this.RaiseAndSetIfChanged(ref _collectedHeadingText, value, "CollectedHeadingText"); }
        }

        string _recordsHeadingText;
        /// <summary>
        /// The records heading.
        /// </summary>
        public string RecordsHeadingText
        {
            get { return _recordsHeadingText; }
            set { this.RaiseAndSetIfChanged(ref _recordsHeadingText, value, "RecordsHeadingText"); }
        }

        readonly IAnalyticsService _analyticsService;
        readonly IJobClockSessionLocalDataProvider _jobClockSessionLocalDataProvider;
        readonly IJobClockLocalDataProvider _jobClockLocalDataProvider;
        readonly IKeytabLocalDataProvider _keytabLocalDataProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="Fabric.ViewModels.CollectionDetailViewModel"/> class.
        /// </summary>
        public CollectionDetailViewModel(IAnalyticsService analyticsService,
                                         IJobClockSessionLocalDataProvider jobClockSessionLocalDataProvider,
                                         IJobClockLocalDataProvider jobClockLocalDataProvider,
                                         IKeytabLocalDataProvider keyTabLocalDataProvider,
                                         ILocalizationService localizationService,
                                         ISessionService sessionService)
            : base(localizationService, sessionService)
        {
            _analyticsService = analyticsService;
            _jobClockSessionLocalDataProvider = jobClockSessionLocalDataProvider;
            _jobClockLocalDataProvider = jobClockLocalDataProvider;
            _keytabLocalDataProvider = keyTabLocalDataProvider;
            // Items is created once here; InitialUpdate later fills this same list in place and
            // does not replace it.
            _items = new ObservableList<CollectionDetailItem>();
            Title = L("Collection Details");
            EmptyMessage = L("No records");
            DateHeadingText = L("Date");
            BatteryHeadingText = L("Battery");
            CollectedHeadingText = L("Collected");
            RecordsHeadingText = L("Records");
        }

        public override void Bind()
        {
            base.Bind();
            // A screen view is recorded in analytics every time the view binds.
            _analyticsService.Show(AnalyticsService.Feature.JobClockCollectionDetail);
        }

        public override void InitialUpdate()
        {
            base.InitialUpdate();
            // First throws InvalidOperationException when no stored session matches the
            // "sessionId" extra, so the caller must pass the id of an existing session.
            var session = _jobClockSessionLocalDataProvider.Get().First(x => x.Id == _extras.GetGuid("sessionId"));
            // The name is "LocationName (Serial)" when a job clock with this serial was issued
            // before the session time, for example "Yard (1A2B)"; otherwise it is the serial
            // alone.
            var jobClocks = _jobClockLocalDataProvider.FindBySerialIfIssuedBefore(session.Serial, session.Timestamp);
            var jobClock = System.Linq.Enumerable.FirstOrDefault(jobClocks);
            if (jobClock == null)
            {
                JobClockName = session.Serial;
            }
            else
            {
                JobClockName = jobClock.LocationName + " (" + session.Serial + ")";
            }
            Timestamp = _localizationService.PreciseTimeWithDate(session.Timestamp);
            // Only Keytab records are counted. Event records still appear in the list below but
            // not in this count.
            var recordCount = session.Records.Count(x => x.Type == RecordType.Keytab);
            // Exactly one record uses the singular text; zero and two or more use the plural form,
            // for example "0 time records".
            if (recordCount == 1)
            {
                RecordCount = L("1 time record");
            }
            else
            {
                RecordCount = L("{0} time records", recordCount);
            }

            // Values below 2.75 show "Low"; 2.75 itself and anything above show "OK".
            if (session.Voltage < 2.75)
            {
                BatteryStatus = L("Low");
            }
            else
            {
                BatteryStatus = L("OK");
            }

            var list = new List<CollectionDetailItem>();
            // Keytab names are fetched as of the session timestamp and used as a serial-to-name
            // lookup for the rows below.
            var keytabs = _keytabLocalDataProvider.Get(session.Timestamp);

            foreach (var record in session.Records.OrderByDescending(x => x.Timestamp))
            {
                var title = string.Empty;
                if (record.Type == RecordType.Keytab)
                {
                    // A serial with no known name is shown as the raw serial.
                    if (keytabs.ContainsKey(record.KeytabSerial))
                    {
                        title = keytabs[record.KeytabSerial];
                    }
                    else{
                        title = record.KeytabSerial;
                    }
                }
                else
                {
                    // Non-keytab records get a localized event label, so the Keytab case in
                    // NameForRecordType is not reached from this loop.
                    title = NameForRecordType(record.Type);
                }

                list.Add(new CollectionDetailItem
                    {
                        Title = title,
                        Subtitle = _localizationService.PreciseTimeWithDate(record.Timestamp)
                    });
            }

            // The rows are swapped in as one batch between BeginUpdate and CommitUpdate.
            Items.BeginUpdate();
            Items.Set(list);
            Items.CommitUpdate();
            // Set after the list is filled, so the empty message shows only when the session had
            // no records at all.
            IsItemsListEmpty = !list.Any();
        }

        /// <summary>
        /// Maps each known RecordType to a localized label. Any other value throws
        /// ArgumentException, which would escape InitialUpdate.
        /// </summary>
        string NameForRecordType(RecordType recordType)
        {
            switch (recordType)
            {
                case RecordType.Keytab:
                    return L("Keytab");
                case RecordType.BluetoothStarted:
                    return L("Bluetooth Started");
                case RecordType.BluetoothStopped:
                    return L("Bluetooth Stopped");
                case RecordType.DstBackward:
                    return L("Daylight Savings Backward");
                case RecordType.DstForward:
                    return L("Daylight Savings Forward");
                case RecordType.OldTime:
                    return L("Previous Time");
                case RecordType.NewTime:
                    return L("New Time");
                case RecordType.Reset:
                    return L("Clock Reset");
                case RecordType.Unknown:
                    return L("Unknown");
                default:
                    throw new ArgumentException("Unrecognized RecordType: " + recordType);
            }
        }
    }
}
