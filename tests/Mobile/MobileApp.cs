using System.Collections;
using System.Reflection;
using Android.OS;
using Android.Runtime;
using AndroidX.Fragment.App;
using Com.Mitato.Mobile.Dotnet;
using Fabric.Base;
using Fabric.Services;
using Mobile.AndroidOS.App;
using Xunit;

namespace Fabric.Tests.Mobile;

[CollectionDefinition(nameof(MobileApp), DisableParallelization = true)]
public class MobileCollection : ICollectionFixture<MobileApp>;

/// <summary>
/// The program as the Java host starts it, one HostApplication for the collection: the host's data
/// service answers with empty data, an employee is signed in, and the cloud is out of reach.
/// </summary>
public class MobileApp
{
    public HostApplication App { get; } = new();
    public NativeBridge Bridge { get; } = new();

    public MobileApp()
    {
        // The app keeps its database and log in the user's local data folder: a new one per run.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("mobile-app-").FullName);
        AnswerDataServiceWithNothing();
        App.OnCreate();

        var prefs = Ioc.Container.GetService<IAppPrefsService>();
        prefs.EmployeeGuid = Guid.NewGuid();
        prefs.EmployeeName = "Ann Lee";
        prefs.CloudServiceCompanyId = Guid.NewGuid();
        prefs.V3ApiUrl = prefs.V4ApiUrl = prefs.AwsApiUrl = prefs.GooglePlacesApiUrl = "127.0.0.1:9";
    }

    /// <summary>Every DNDataService call gets an empty answer of its type (no list items, false, 0, null).</summary>
    static void AnswerDataServiceWithNothing()
    {
        foreach (var method in typeof(DNDataService).GetMethods(BindingFlags.Public | BindingFlags.Static))
        {
            var name = method.GetCustomAttribute<RegisterAttribute>()?.Name;
            if (name == null) continue;
            var type = method.ReturnType;
            object empty = type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? new ArrayList()
                : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
            JniFake.OnStatic("com/mitato/mobile/dotnet/DNDataService", name, _ => empty);
        }
    }

    /// <summary>The host shows a screen the bridge made, with its caller's extras, in an activity that is then resumed.</summary>
    public static Fragment Show(Fragment screen, Extras extras = null)
    {
        if (extras != null)
        {
            screen.Arguments = new Bundle();
            screen.Arguments.PutString("extras", extras.ToJson());
        }
        // Work a screen starts in the background (a JobClock scan gives up after a minute) goes on
        // without the test runner waiting for it.
        var runnerContext = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        try
        {
            var activity = new FragmentActivity();
            activity.SupportFragmentManager.BeginTransaction().Add(global::Android.Resource.Id.Content, screen, null).Commit();
            activity.PerformResume();
            return screen;
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(runnerContext);
        }
    }
}
