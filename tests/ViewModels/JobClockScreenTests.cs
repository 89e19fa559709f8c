/*
 * Runs the Collecting and Identifying view models over Bluetooth against a simulated JobClock
 * registered with BluetoothRadio. The app's own Connector loads the clock before a run and
 * inspects it afterwards. Each test gets its own simulated clock, added in the constructor and
 * removed in Dispose. The shared xUnit collection stops classes in it from running in parallel
 * against the same radio. Results are read from the extras the view model dismisses with and from
 * the sessions in the local database.
 */
using Android.Bluetooth;
using Fabric.BluetoothLE;
using Fabric.Core;
using Fabric.JobClock.Commanding;
using Fabric.JobClock.Connecting;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.JobClock;
using Fabric.ViewModels;
using JobClock.Simulator;
using Xunit;

namespace Fabric.Tests.ViewModels;

/// <summary>The Collecting and Identifying screens against a simulated JobClock in range.</summary>
[Collection("JobClock")]
public class JobClockScreenTests : IDisposable
{
    readonly SimulatedJobClock _clock = new(0x51234567);
    readonly ViewModelHost _host = new();
    readonly JobClockLocalDataProvider _jobClocks;

    public JobClockScreenTests()
    {
        _jobClocks = new JobClockLocalDataProvider(_host.Db);
        BluetoothRadio.Add(_clock);
    }

    public void Dispose() => BluetoothRadio.Remove(_clock);

    /// <summary>Runs commands on the clock over the app's own protocol client.</summary>
    static async Task<T> OnClock<T>(Func<Connector, Task<T>> work)
    {
        // A new connection is made per call, so each batch of commands starts fresh and ends
        // disconnected.
        var connector = new Connector(new BleImplementation());
        await connector.Connect().WaitAsync(TimeSpan.FromSeconds(30));
        try
        {
            return await work(connector).WaitAsync(TimeSpan.FromSeconds(30));
        }
        finally
        {
            // Disconnects even when the work throws or times out, so the next connection to the
            // simulated clock starts from a disconnected state.
            await connector.Disconnect().WaitAsync(TimeSpan.FromSeconds(10));
        }
    }

    static KeytabAddTouchRequest Touch(DateTime when, params byte[] id) =>
        new() { Timestamp = when, KeytabFamilyCode = 0x01, KeytabId = id };

    [Fact]
    public async Task Collecting_StoresTheTouches_MarksThemCollected_AndSetsTheClock()
    {
        var touched = new DateTime(2026, 3, 3, 7, 0, 0);
        await OnClock(async c =>
        {
            await c.Invoke(new KeytabAddTouchCommand(Touch(touched, 0x10, 0x20, 0x30, 0x40, 0, 0)));
            await c.Invoke(new KeytabAddTouchCommand(Touch(touched.AddHours(8), 0x10, 0x20, 0x30, 0x40, 0, 0)));
            // A marker keytab (0xFE, type 2) is stored as a location inspection, not a time record.
            return await c.Invoke(new KeytabAddTouchCommand(Touch(touched.AddHours(1), 1, 2, 3, 4, 2, 0xFE)));
        });
        var location = Guid.NewGuid();
        // Registers the clock's serial against a location so the collection can be assigned to it.
        _jobClocks.Set(new[] { new Model.DataObjects.JobClock { Serial = "51234567", LocationId = location, Issued = new DateTime(2025, 1, 1) } });
        var sessions = new JobClockSessionLocalDataProvider(_host.Db);
        var vm = new CollectingViewModel(new AsyncUpdater(), new BleImplementation(), sessions, _jobClocks, _host.Clock,
            _host.Localization, _host.Session, _host.Prefs, _host.NativeData.Instance);

        _host.Open(vm);
        // Waits up to 60 seconds for the screen to connect, collect and dismiss.
        var extras = _host.Dismissed(TimeSpan.FromSeconds(60));

        Assert.Equal("ok", extras.GetString("result"));
        Assert.Equal("51234567", extras.GetString("jobClockSerial"));
        // Only the two time records are counted; the marker touch is not.
        Assert.Equal(2, extras.GetInt("recordCount"));
        var session = sessions.Get().Single();
        Assert.Equal(extras.GetGuid("sessionId"), session.Id);
        // The types are sorted by enum value, so the expected order follows RecordType's
        // declaration order.
        Assert.Equal(new[] { RecordType.Keytab, RecordType.Keytab, RecordType.INSPECTION_LOCATION }, session.Records.Select(r => r.Type).OrderBy(t => t));
        var siteHub = _host.NativeData.CallsTo("SendJobClockCollectionToSiteHub").Single();
        Assert.Equal(location.ToString(), siteHub[0]);
        // The fourth argument of the site-hub call carries the same count of two.
        Assert.Equal(2, siteHub[3]);

        var (clockTime, left) = await OnClock(async c =>
        {
            var auth = (AuthenticateResponse)await c.Invoke(new AuthenticateCommand());
            var data = (GetDataResponse)await c.Invoke(new GetDataCommand());
            return (auth.DateTime, data.Records.Count);
        });
        // After collection, the clock must hold no records. Its time must have been set from the
        // host clock, within one second before to one minute after.
        Assert.Equal(0, left);
        Assert.InRange(clockTime, _host.Clock.Now.AddSeconds(-1), _host.Clock.Now.AddMinutes(1));
    }

    [Fact]
    public void Identifying_ReportsTheClockAndWhereItIsAssigned()
    {
        var location = Guid.NewGuid();
        _jobClocks.Set(new[] { new Model.DataObjects.JobClock { Serial = "51234567", LocationId = location, LocationName = "North Yard", Issued = new DateTime(2025, 1, 1) } });
        var vm = new IdentifyingViewModel(new AsyncUpdater(), new BleImplementation(), _jobClocks, _host.Clock,
            _host.Localization, _host.Session, _host.Prefs);

        _host.Open(vm);
        var extras = _host.Dismissed(TimeSpan.FromSeconds(60));

        Assert.Equal("ok", extras.GetString("result"));
        Assert.Equal("51234567", extras.GetString(IdentifyingViewModel.OutputSerialKey));
        // The location id and name can only come from the stored JobClock entry for this serial,
        // since the clock itself was given neither.
        Assert.Equal(location, extras.GetGuid(IdentifyingViewModel.OutputLocationIdKey));
        Assert.Equal("North Yard", extras.GetString(IdentifyingViewModel.OutputLocationNameKey));
        Assert.InRange(extras.GetDouble(IdentifyingViewModel.OutputBatteryKey), 3.0, 3.3);
    }
}
