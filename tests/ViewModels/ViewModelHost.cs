using System.Reflection;
using Fabric.Services;
using Fabric.Services.Data;
using Fabric.Services.Data.UserSession;
using Fabric.Tests.Services;
using Fabric.ViewModels;

namespace Fabric.Tests.ViewModels;

/// <summary>A recorder that gives the answers a test sets, by method name; other calls return defaults.</summary>
public class Fake<T> : Recorder<T> where T : class
{
    readonly Dictionary<string, Func<object[], object>> _answers = new();

    public T Instance => (T)(object)this;

    public static Fake<T> New() => (Fake<T>)(object)Create<T, Fake<T>>();

    /// <summary>Answers calls of the method (or property getter "get_Name"); a Task result is wrapped.</summary>
    public Fake<T> On(string method, Func<object[], object> answer)
    {
        _answers[method] = answer;
        return this;
    }

    public Fake<T> On(string method, object value) => On(method, _ => value);

    public List<object[]> CallsTo(string method)
    {
        lock (Calls) return Calls.Where(c => c.Method == method).Select(c => c.Args).ToList();
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        var result = base.Invoke(targetMethod, args);
        if (!_answers.TryGetValue(targetMethod.Name, out var answer))
        {
            return result;
        }
        var value = answer(args);
        var type = targetMethod.ReturnType;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>) && value is not Task)
        {
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null, new[] { value });
        }
        return value;
    }
}

/// <summary>
/// The services the program registers for a screen, over in-memory settings and database, with
/// fakes for the screen's host: navigation, notifications, analytics and the native data.
/// </summary>
public class ViewModelHost
{
    public MemoryPrefs Access { get; } = new();
    public AppPrefsService Prefs { get; }
    public FixedClock Clock { get; } = new();
    public LocalizationService Localization { get; }
    public SqliteDb Db { get; } = new(":memory:");
    public SessionService Session { get; }
    public UserPermissionService Permissions { get; }
    public Fake<INavigationService> Navigation { get; } = Fake<INavigationService>.New();
    public Fake<INotificationService> Notifications { get; } = Fake<INotificationService>.New();
    public Fake<IAnalyticsService> Analytics { get; } = Fake<IAnalyticsService>.New();
    public Fake<INativeDataService> NativeData { get; } = Fake<INativeDataService>.New();
    public Fake<IConnectivityService> Connectivity { get; } = Fake<IConnectivityService>.New().On("get_HasConnectivity", true);

    public ViewModelHost()
    {
        Prefs = new AppPrefsService(Access);
        Prefs.EmployeeGuid = Guid.NewGuid();
        Prefs.EmployeeName = "Ann Lee";
        Localization = new LocalizationService(Prefs, Clock);
        Session = new SessionService(new UserSessionLocalDataProvider(Db), Prefs);
        Permissions = new UserPermissionService(Access);
    }

    /// <summary>Opens the screen as the Android fragment does: Setup, Bind, InitialUpdate.</summary>
    public T Open<T>(T viewModel, Extras extras = null, bool bind = false) where T : BaseViewModel
    {
        viewModel.Setup(Navigation.Instance, (extras ?? new Extras()).ToJson());
        if (bind)
        {
            viewModel.Bind();
        }
        viewModel.InitialUpdate();
        return viewModel;
    }

    /// <summary>The extras of the screen's last dismissal, waiting for it up to the timeout.</summary>
    public Extras Dismissed(TimeSpan timeout)
    {
        var until = DateTime.UtcNow + timeout;
        while (DateTime.UtcNow < until)
        {
            var calls = Navigation.CallsTo("Dismiss");
            if (calls.Count > 0)
            {
                return (Extras)calls.Last()[2];
            }
            Thread.Sleep(50);
        }
        throw new TimeoutException("The screen was not dismissed");
    }

    public (Screen Screen, Extras Extras) LastPresented()
    {
        var call = Navigation.CallsTo("Present").Last();
        return ((Screen)call[1], (Extras)call[2]);
    }
}
