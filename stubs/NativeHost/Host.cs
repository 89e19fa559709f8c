// Stands in for the native Java app: it creates the .NET application, keeps the settings, answers the app's broadcasts and commands, and starts the activities it asks for.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using AndroidX.Fragment.App;
using Com.Mitato.Mobile.Dotnet;
using Fabric.Base;
using Fabric.Services;
using Mobile.AndroidOS.App;
using Mobile.AndroidOS.Views;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace Fabric.Stubs.NativeHost;

public sealed partial class Host : IDisposable
{
    public static Host Current { get; private set; }

    readonly TextWriter _out;
    readonly Data _data;
    readonly Cloud _cloud;
    readonly string _apiHost;
    readonly object _gate = new();
    readonly List<(Activity Activity, Activity Starter)> _stack = new();
    readonly Dictionary<Intent, Activity> _starters = new();
    readonly List<BroadcastReceiver> _receivers = new();
    string _home;
    int _launched;
    bool _pumping;
    Chooser _chooser;

    public INativeBridge Bridge { get; private set; }
    public HostApplication App { get; private set; }

    /// <summary>The Java app's package, from the binding's Java class name (its ".dotnet" subpackage is the bridge).</summary>
    public static readonly string Package = typeof(DNDataService).GetCustomAttribute<global::Android.Runtime.RegisterAttribute>().Name.Split("/dotnet/")[0].Replace('/', '.');

    /// <param name="apiHost">The server's host without a scheme, e.g. 127.0.0.1:5443.</param>
    public Host(string apiHost, string seedFile, string dataFile, TextWriter output)
    {
        _out = output;
        _apiHost = apiHost;
        _data = new Data(seedFile, dataFile);
        _cloud = new Cloud(apiHost);
    }

    static IAppPrefsService Prefs => Ioc.Container.GetService<IAppPrefsService>();
    public Guid EmployeeId => Prefs.EmployeeGuid;

    public void Print(string line) { lock (_out) _out.WriteLine(line); }

    /// <summary>What the Android system and the Java app do when the app starts.</summary>
    public void Start()
    {
        Current = this;
        Context.AppPackageName = Package;
        // The device's storage (the app's database and log): new for each run, as the server's state is.
        _home = Directory.CreateTempSubdirectory("native-host-").FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
        Context.DataDirectory = _home;
        lock (Context.StartedActivities) _launched = Context.StartedActivities.Count;
        ResourceTable.AddIds(typeof(Mobile.AndroidOS.Resource));
        ResourceTable.Load(Path.Combine(AppContext.BaseDirectory, "res"));
        new DataService(_data, this).Register();
        App = new HostApplication();
        App.OnCreate();
        Bridge = new NativeBridge();

        foreach (var (action, handle) in new (string, Action<Dictionary<string, string>>)[] { ("navigation", OnNavigation), ("command", OnCommand) })
        {
            var receiver = new Receiver(handle);
            Application.Context.RegisterReceiver(receiver, new IntentFilter(action));
            _receivers.Add(receiver);
        }
        Setup();
        PushSyncedData();
    }

    /// <summary>The app goes away: its screens close and the host stops listening.</summary>
    public void Dispose()
    {
        lock (_gate)
        {
            foreach (var (activity, _) in Enumerable.Reverse(_stack)) activity.PerformDestroy();
            _stack.Clear();
        }
        foreach (var receiver in _receivers) Application.Context.UnregisterReceiver(receiver);
        _receivers.Clear();
        if (Current == this) Current = null;
        try { Directory.Delete(_home, true); } catch (IOException) { }
    }

    /// <summary>The settings the Java app keeps once the device is connected to the company.</summary>
    void Setup()
    {
        var prefs = Prefs;
        prefs.V3ApiUrl = prefs.V4ApiUrl = prefs.AwsApiUrl = prefs.GooglePlacesApiUrl = _apiHost;
        prefs.CloudServiceCompanyId = _data.Seed.Company.Id;
        prefs.CompanyName = _data.Seed.Company.Name;
        prefs.StartDayOfWeek = _data.Seed.Company.StartDayOfWeek;
        if (string.IsNullOrEmpty(prefs.InstallId)) prefs.InstallId = Guid.NewGuid().ToString();
    }

    sealed class Receiver(Action<Dictionary<string, string>> handle) : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            var extras = intent.Extras;
            handle(extras.KeySet().ToDictionary(k => k, k => extras.GetString(k)));
        }
    }

    // ---- Activities -------------------------------------------------------------------------

    public Activity Top { get { lock (_gate) return _stack.Count == 0 ? null : _stack[^1].Activity; } }

    IEnumerable<Fragment> Fragments
    {
        get { lock (_gate) return _stack.Select(s => s.Activity).OfType<FragmentActivity>().SelectMany(a => a.SupportFragmentManager.Fragments).ToList(); }
    }

    Fragment FragmentOf(string viewModelId) => Fragments.FirstOrDefault(f => f is IBaseFragment && Bridge.ViewModelGetId(f) == viewModelId);

    internal void StartedBy(Intent intent, Activity starter) { lock (_gate) _starters[intent] = starter; }

    /// <summary>
    /// Does what the system does between two user actions: starts the activities asked for,
    /// removes finished ones (handing their result back), and keeps only the top one resumed.
    /// </summary>
    public void Pump()
    {
        lock (_gate)
        {
            if (_pumping) return;
            _pumping = true;
            try
            {
                for (var changed = true; changed;)
                {
                    changed = false;
                    Intent next = null;
                    lock (Context.StartedActivities)
                        if (_launched < Context.StartedActivities.Count) next = Context.StartedActivities[_launched++];
                    if (next != null) { Launch(next); changed = true; continue; }

                    var finished = _stack.FirstOrDefault(s => s.Activity.IsFinishing);
                    if (finished.Activity != null)
                    {
                        _stack.Remove(finished);
                        // The finished activity is destroyed here before the activity under it
                        // resumes. On Android the order is the other way: the activity below is
                        // resumed first, and the finishing one is stopped and destroyed after
                        // that.
                        finished.Activity.PerformDestroy();
                        if (finished.Starter != null && !finished.Starter.IsFinishing && _stack.Any(s => s.Activity == finished.Starter))
                        {
                            finished.Starter.PerformResume();
                            // The starter gets the result with request code 0, after it has
                            // resumed. Android passes the request code given to
                            // startActivityForResult and calls onActivityResult just before
                            // onResume. It also does so only for activities started for a result,
                            // but here any recorded starter still on the stack gets the result.
                            finished.Starter.DeliverResult(0, finished.Activity.ResultCode, finished.Activity.ResultData);
                        }
                        changed = true;
                        continue;
                    }

                    for (int i = 0; i < _stack.Count - 1; i++) _stack[i].Activity.PerformStop();
                    if (_stack.Count > 0 && _stack[^1].Activity.State != ActivityState.Resumed)
                    {
                        // The Java app tells a new screen its state before it starts, and again whenever it comes back.
                        if (_stack[^1].Activity.State == ActivityState.Initialized)
                        {
                            _stack[^1].Activity.PerformCreate(null);
                            Resumed(_stack[^1].Activity);
                        }
                        _stack[^1].Activity.PerformResume();
                        Resumed(_stack[^1].Activity);
                        changed = true;
                    }
                }
            }
            finally { _pumping = false; }
        }
    }

    void Launch(Intent intent)
    {
        if (intent.ComponentType != null && typeof(Activity).IsAssignableFrom(intent.ComponentType))
        {
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            var starter = _starters.Remove(intent, out var s) ? s : Top;
            _stack.Add((activity, starter));
            Print($"host: opened {ScreenName(activity)}");
            return;
        }
        // On Android, startActivity throws ActivityNotFoundException at once when no activity
        // resolves the intent. Here the intent is only reported later, when Pump reaches it.
        Print(intent.Action == Intent.ActionView && intent.Data != null ? $"host: the system opens {intent.Data}" : $"host: no activity answers {intent.Action}");
    }

    /// <summary>What the Java app tells a screen each time it comes to the front.</summary>
    void Resumed(Activity activity)
    {
        var fragment = (activity as FragmentActivity)?.SupportFragmentManager.Fragments.FirstOrDefault();
        if (fragment is ITimeClockFragment) TellTimeClock(fragment);
        if (fragment is IClockForFragment) TellClockFor(fragment);
    }

    static string ScreenName(Activity activity)
        => activity is HostActivity h ? h.ScreenName : activity.GetType().Name;

    /// <summary>Opens a screen: one of the library's fragments, or one of the Java app's own screens.</summary>
    public void Open(string screen, string viewModelId, Extras extras)
    {
        var name = screen switch { "ClockedInList" => "ClockForStatus", "ClockForActivity" => "ClockFor", _ => screen };
        if (typeof(NativeViewFactory).Assembly.GetType("Mobile.AndroidOS.Views." + name + "Fragment") != null)
        {
            var intent = new Intent(Application.Context, typeof(HostActivity));
            intent.PutExtra(HostActivity.FragmentClassNameKey, "mobile.androidos.views." + name + "Fragment");
            intent.PutExtra("extras", extras.ToJson());
            var from = viewModelId == null ? null : FragmentOf(viewModelId)?.Activity;
            if (from != null) StartedBy(intent, from);
            Application.Context.StartActivity(intent);
        }
        else
            JavaScreen(screen, viewModelId, extras);
        Pump();
    }

    // ---- Broadcasts from the app ------------------------------------------------------------

    void OnNavigation(Dictionary<string, string> data)
    {
        if (data.GetValueOrDefault("action") != "present") return;
        Print($"host: navigation to {data["screen"]}");
        Open(data["screen"], data.GetValueOrDefault("viewModelId"), new Extras(data.GetValueOrDefault("extras") ?? "{}"));
    }

    void OnCommand(Dictionary<string, string> data)
    {
        var viewModelId = data.GetValueOrDefault("viewModelId");
        switch (data.GetValueOrDefault("action"))
        {
            case "signIn": SignIn(viewModelId, data.GetValueOrDefault("pin")); break;
            case "COMMAND_SETUP_CONNECT": SetupConnect(viewModelId); break;
            case "COMMAND_ASSIGN": Assign(viewModelId, Guid.Parse(data["locationId"]), data.GetValueOrDefault("locationName")); break;
            case "COMMAND_PERFORM_MOVE": Move(viewModelId, data["jobClockSerial"], Guid.Parse(data["locationId"])); break;
            case "sync": Sync(); break;
            default: Print($"host: command {data.GetValueOrDefault("action")} is not one the app handles"); break;
        }
    }

    /// <summary>The server checks the PIN and names the company's active employee with it; it then issues a token only to an active employee.</summary>
    void SignIn(string viewModelId, string pin)
    {
        var prefs = Prefs;
        var employee = _cloud.CheckPin(prefs.CloudServiceCompanyId, pin).GetAwaiter().GetResult().Employee;
        if (employee == null || !_cloud.SignIn(prefs.CloudServiceCompanyId, employee.Id, prefs.InstallId).GetAwaiter().GetResult())
        {
            Print("host: PIN refused");
            if (FragmentOf(viewModelId) is Fragment f) Bridge.SignInFragmentShowError(f);
            return;
        }
        prefs.EmployeeGuid = employee.Id;
        prefs.EmployeeName = employee.Name;
        prefs.EmployeePermissions = employee.Permissions;
        prefs.EmployeeLanguage = employee.LanguageId;
        Print($"host: signed in {employee.Name}");
        Bridge.PushTokenServiceHandleUserLogIn();
        FragmentOf(viewModelId)?.Activity?.Finish();
        Open("TimeClock", null, Extras.Empty);
    }

    /// <summary>The Java setup screen: a setup code and an employee PIN, which the server exchanges for the company.</summary>
    sealed class SetupForm { public Fragment From; public string SetupCode = "", Pin = ""; }

    SetupForm _setup;

    void SetupConnect(string viewModelId)
    {
        _setup = new SetupForm { From = FragmentOf(viewModelId) };
        Print("host: shows its setup screen (type setupCode and pin, then tap connect)");
    }

    /// <summary>Connects the device to the company the server names: the API hosts, the company and a new installation.</summary>
    void Connect()
    {
        // The app's own provisioning call, against the cloud service the host keeps its address of.
        Prefs.CloudServiceUrl = $"https://{_apiHost}/share/connect.asmx";
        Guid? companyId;
        try
        {
            companyId = Ioc.Container.GetService<IProvisioningService>().Provision(_setup.SetupCode, _setup.Pin).GetAwaiter().GetResult();
        }
        catch (Exception e)
        {
            Print($"host: setup refused: {e.Message}");
            return;
        }
        if (companyId == null)
        {
            Print("host: setup refused: no company");
            return;
        }
        var from = _setup.From;
        _setup = null;
        Prefs.InstallId = Guid.NewGuid().ToString();
        Setup();
        Prefs.CloudServiceCompanyId = companyId.Value;
        Print($"host: connected to {(companyId == _data.Seed.Company.Id ? _data.Seed.Company.Name : companyId.ToString())}");
        from?.Activity?.Finish();
        Open("SignIn", null, Extras.Empty);
    }

    void Assign(string viewModelId, Guid locationId, string locationName)
    {
        var fragment = FragmentOf(viewModelId);
        var serial = Bridge.IdentityFragmentGetJobClockSerial(fragment);
        _data.Device.JobClocks.RemoveAll(j => j.Serial == serial);
        _data.Device.JobClocks.Add(new JobClock { Serial = serial, Issued = DateTime.Now.ToString("s"), LocationId = locationId });
        PushSyncedData();
        Bridge.IdentityFragmentSetIdentityMessage(fragment, $"{serial} is assigned to {locationName}");
        Bridge.IdentityFragmentSetIsAssignVisible(fragment, false);
        Print($"host: JobClock {serial} assigned to {locationName}");
    }

    void Move(string viewModelId, string serial, Guid locationId)
    {
        var clock = _data.Device.JobClocks.FirstOrDefault(j => j.Serial == serial);
        if (clock == null) _data.Device.JobClocks.Add(clock = new JobClock { Serial = serial, Issued = DateTime.Now.ToString("s") });
        clock.LocationId = locationId;
        PushSyncedData();
        var name = _data.Location(locationId)?.Name;
        if (FragmentOf(viewModelId) is Fragment f) Bridge.MoveFragmentSetConfirmMessage(f, $"{serial} moved to {name}");
        Print($"host: JobClock {serial} moved to {name}");
    }

    /// <summary>The keytabs and JobClocks the device holds, handed to the library as the Java sync does.</summary>
    void PushSyncedData()
    {
        Bridge.InitKeytabSetUpdater();
        foreach (var k in _data.Device.Keytabs)
            Bridge.KeytabSetUpdaterAdd(k.Serial, k.Issued, k.EmployeeId.ToString().ToUpper(), _data.Employee(k.EmployeeId)?.Name);
        Bridge.KeytabSetUpdaterCommit();
        Bridge.InitJobClocksUpdater();
        foreach (var j in _data.Device.JobClocks)
            Bridge.JobClocksUpdaterAdd(j.Serial, j.Issued, j.LocationId.ToString().ToUpper(), _data.Location(j.LocationId)?.Name);
        Bridge.JobClocksUpdaterCommit();
    }

    /// <summary>Hands the library the keytabs and JobClocks, sends the collected sessions and crumbs, and tells the screens.</summary>
    void Sync()
    {
        PushSyncedData();
        if (Bridge.HasUnsentSessions)
        {
            var xml = Bridge.GetUnsentSessionXml(Environment.MachineName, "1.0", "Android");
            Print($"host: sent {System.Xml.Linq.XDocument.Parse(xml).Descendants("session").Count()} JobClock sessions");
            Bridge.SetSessionsSent();
            Bridge.RemoveSyncedSessions();
        }
        _data.Device.Crumbs.ForEach(c => c.Sent = true);
        _lastSync = DateTime.Now;
        Application.Context.SendBroadcast(new Intent(Package + ".net.Synchronizer.COMPLETE"));
        Print("host: synced");
        foreach (var f in Fragments)
        {
            if (f is ITimeClockFragment) Bridge.TimeClockFragmentSetSyncState(f, false, JavaDate(_lastSync));
            if (f is IClockForFragment) Bridge.ClockForFragmentSetSyncState(f, JavaDate(_lastSync));
        }
    }

    DateTime _lastSync = DateTime.Now;

    public void SupportCode(string code) => Print($"host: support code {code} received");

    public void AddEmployee(Employee e) => _cloud.AddEmployee(e).GetAwaiter().GetResult();

    public DateTimeOffset? ServerTime() => _cloud.ServerTime().GetAwaiter().GetResult();

    public ClockInfo StateOf(Guid employeeId) => _cloud.State(employeeId).GetAwaiter().GetResult();

    static Java.Util.Date JavaDate(DateTime time) => new(new DateTimeOffset(time).ToUnixTimeMilliseconds());

    // ---- The time clock ---------------------------------------------------------------------

    void TellTimeClock(Fragment fragment)
    {
        var state = StateOf(EmployeeId);
        var clockedOut = state.State == "ClockedOut";
        Bridge.TimeClockFragmentSetClockedInState(fragment, state.State, JavaDate(state.Since), clockedOut ? null : state.LocationName, clockedOut ? null : state.CostCodeName,
            clockedOut ? null : state.LocationId?.ToString().ToUpper());
        Bridge.TimeClockFragmentSetSyncState(fragment, false, JavaDate(_lastSync));
        var others = Others();
        Bridge.TimeClockFragmentSetClockedInStateForOthers(fragment, others.Count, others.Select(o => o.LocationId).Distinct().Count(), others.Select(o => o.CostCodeName).Distinct().Count());
        if (_data.Device.MealPolicyEmployeeIds.Contains(EmployeeId))
            Bridge.TimeClockFragmentSetMealBreakInfo(fragment, new MealBreakInfo
            {
                MealBreakDuration = _data.Seed.Company.MealBreakMinutes, MealBreakTimeWorkedMinimum = (int)(_data.Seed.Company.MealBreakAfterHours * 60),
                ClockInEarlyBehavior = "warn", NotifyBeforeBreak = true, NotifyBeforeBreakTime = 10, SpecifyMealBreakDuration = true,
            });
    }

    void TellClockFor(Fragment fragment)
    {
        var others = Others();
        Bridge.ClockForFragmentSetClockedInStateForOthers(fragment, others.Count(o => o.State == "ClockedIn"), others.Select(o => o.LocationId).Distinct().Count(),
            others.Select(o => o.CostCodeName).Distinct().Count(), others.Count(o => o.State == "OnMealBreak"));
        Bridge.ClockForFragmentSetSyncState(fragment, JavaDate(_lastSync));
    }

    List<ClockInfo> Others() => _data.Viewset(EmployeeId).Where(e => e.Id != EmployeeId).Select(e => StateOf(e.Id)).Where(s => s.State != "ClockedOut").ToList();

    void ClockEventDone()
    {
        foreach (var f in Fragments)
        {
            if (f is ITimeClockFragment) TellTimeClock(f);
            if (f is IClockForFragment) TellClockFor(f);
        }
        Application.Context.SendBroadcast(new Intent("ClockEventComplete"));
    }

    (Guid Location, Guid CostCode) Where(Guid employeeId, Extras extras)
    {
        var d = _data.Defaults(employeeId);
        var location = extras.HasExtra("jobsiteGuid") ? extras.GetGuid("jobsiteGuid") : d?.LocationId ?? _data.Seed.Locations.First(l => l.IsActive).Id;
        var costCode = extras.HasExtra("activityGuid") ? extras.GetGuid("activityGuid") : d?.CostCodeId ?? _data.CostCodesAt(location).First().Id;
        return (location, costCode);
    }

    /// <summary>The Java clock-in screen: the signed-in employee starts on a cost code at a location.</summary>
    public void ClockIn(Fragment from, Extras extras)
    {
        var (location, costCode) = Where(EmployeeId, extras);
        _cloud.Punch(new[] { EmployeeId }, DateTime.Now, location, costCode, extras.GetGuidList("equipmentGuids")).GetAwaiter().GetResult();
        Print($"host: {_data.Employee(EmployeeId)?.Name} clocked in at {_data.Location(location)?.Name} on {_data.CostCode(costCode)?.Description ?? "a meal break"}");
        ClockEventDone();
    }

    void ClockOut(IEnumerable<Guid> employees, DateTime time)
    {
        var list = employees.ToList();
        _cloud.Punch(list, time, null, TraService.ClockOutId, null).GetAwaiter().GetResult();
        Print($"host: {string.Join(", ", list.Select(id => _data.Employee(id)?.Name))} clocked out");
        ClockEventDone();
    }

    /// <summary>The Java clock-for screen: employees or a crew clock in or out at the chosen time.</summary>
    public void ClockFor(Fragment from, Extras extras)
    {
        var time = extras.HasExtra("selectedDate") ? DateTime.Parse(extras.GetString("selectedDate")) : DateTime.Now;
        var employees = extras.HasExtra("employeeGuids") ? extras.GetGuidList("employeeGuids")
            : extras.HasExtra("crewGuid") ? _data.Seed.Crews.First(c => c.Id == extras.GetGuid("crewGuid")).EmployeeIds
            : new List<Guid> { extras.GetGuid("employeeGuid") };
        if (!extras.GetBool("isClockInFor")) { ClockOut(employees, time); return; }
        var (location, costCode) = Where(employees[0], extras);
        _cloud.Punch(employees, time, location, costCode, extras.GetGuidList("equipmentGuids")).GetAwaiter().GetResult();
        Print($"host: {string.Join(", ", employees.Select(id => _data.Employee(id)?.Name))} clocked in at {_data.Location(location)?.Name} on {_data.CostCode(costCode)?.Description}");
        ClockEventDone();
    }

    /// <summary>The Java app's screens that the library asks for by name (a name may be another name of the same screen).</summary>
    void JavaScreen(string name, string viewModelId, Extras extras)
    {
        var from = viewModelId == null ? null : FragmentOf(viewModelId);
        var screen = Enum.TryParse<Screen>(name, out var s) ? s : Screen.Unknown;
        switch (screen)
        {
            case Screen.ClockIn:
                ClockIn(from, extras);
                break;
            case Screen.ClockOut:
                ClockOut(extras.HasExtra("employeeGuids") ? extras.GetGuidList("employeeGuids") : new List<Guid> { EmployeeId }, DateTime.Now);
                break;
            case Screen.MealBreak:
                var employee = extras.HasExtra("employeeGuid") ? extras.GetGuid("employeeGuid") : EmployeeId;
                if (extras.HasExtra("isEndingMealBreak"))
                {
                    var state = StateOf(employee);
                    var (location, costCode) = Where(employee, extras);
                    _cloud.Punch(new[] { employee }, DateTime.Now, extras.HasExtra("jobsiteGuid") ? location : state.LocationId ?? location, costCode, extras.GetGuidList("equipmentGuids")).GetAwaiter().GetResult();
                    Print($"host: {_data.Employee(employee)?.Name} ended the meal break");
                }
                else
                {
                    var location = extras.GetGuid("jobsiteGuid");
                    _cloud.Punch(new[] { employee }, DateTime.Now, location == Guid.Empty ? StateOf(employee).LocationId : location, TraService.MealBreakId, null).GetAwaiter().GetResult();
                    Print($"host: {_data.Employee(employee)?.Name} started a meal break");
                }
                ClockEventDone();
                break;
            case Screen.ClockForConfirm:
                ClockFor(from, extras);
                break;
            case Screen.LocationChooser:
            case Screen.CostCodeChooser:
            case Screen.EquipmentChooser:
            case Screen.EmployeeChooser:
            case Screen.EmployeeCrewChooser:
                _chooser = new Chooser(name, from, Choices(screen, extras));
                Print($"host: {name} shows {_chooser.Items.Count} choices (tap one by id)");
                break;
            default:
                Print($"host: shows its {name} screen");
                break;
        }
    }
}
