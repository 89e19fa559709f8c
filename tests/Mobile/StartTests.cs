/*
 * Starts from the shared MobileApp. The tests list the program's own service registrations and
 * resolve each, check that log lines reach the log service, and create every screen by name with
 * the extras it needs. A screen counts as started when it is shown, resumed and bound to a view
 * model.
 */
using System.Reflection;
using Android.Views;
using Android.Widget;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.JobClock;
using Fabric.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Mobile.AndroidOS.Views;
using Xunit;

namespace Fabric.Tests.Mobile;

[Collection(nameof(MobileApp))]
public class StartTests(MobileApp app)
{
    /// <summary>The services and view models the program registers (its own types, not the framework's).</summary>
    static IEnumerable<Type> RegisteredTypes(IServiceProvider services)
    {
        // Reads non-public members of the dependency injection container to reach its service
        // descriptors.
        var factory = services.GetType().GetProperty("CallSiteFactory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(services);
        var descriptors = (ServiceDescriptor[])factory.GetType().GetField("_descriptors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(factory);
        static bool Own(Type t) => t != null && (t.Namespace.StartsWith("Fabric") || t.Namespace.StartsWith("Mobile"));
        // Generic type definitions are skipped because they can't be resolved without type
        // arguments. Distinct folds services registered more than once into one entry.
        return descriptors.Where(d => !d.ServiceType.IsGenericTypeDefinition
                && (Own(d.ServiceType) || Own(d.ImplementationType) || Own(d.ImplementationInstance?.GetType())))
            .Select(d => d.ServiceType)
            .Distinct();
    }

    [Fact]
    public void Start_BuildsTheApp_AndResolvesEveryRegisteredServiceAndViewModel()
    {
        var services = app.App.MauiApp.Services;
        var types = RegisteredTypes(services).ToList();

        Assert.Contains(typeof(SignInViewModel), types);
        Assert.Contains(typeof(global::Mobile.AndroidOS.INavigationService), types);
        // ILogger's own namespace is not the program's, so it can only appear here through an
        // implementation type or instance of the program's own.
        Assert.Contains(typeof(Microsoft.Extensions.Logging.ILogger), types);
        foreach (var type in types)
        {
            // The type name is the failure message, so a failing run names the service that didn't
            // resolve.
            Assert.True(services.GetService(type) != null, type.FullName);
        }
        Assert.Same(services, Fabric.Base.Ioc.Container.Services);
        Assert.NotNull(app.App.MauiContext);
    }

    [Fact]
    public async Task Log_LinesGoToTheLocalLog_ThatTheLogServiceReads()
    {
        Fabric.Base.LogHost.Default.Info("TEST:marker-7f3a");

        var contents = await app.App.MauiApp.Services.GetRequiredService<ILogService>().GetLogContents();

        // The log writes the level ahead of the message.
        Assert.Contains("INFO TEST:marker-7f3a", contents);
    }

    public static TheoryData<string> Screens => new()
    {
        "ApprovalDetailFragment", "ApprovalSummaryFragment", "ApprovalSignatureFragment", "CollectFragment",
        "CollectingFragment", "CollectionListFragment", "CollectionDetailFragment", "IdentifyFragment",
        "IdentifyingFragment", "MoveFragment", "RecollectFragment", "ScheduleFragment", "WelcomeFragment",
        "SignInFragment", "TimeCardFragment", "TimeCardGuideFragment", "TimeCardAddTimeFragment",
        "TimeClockFragment", "ShiftDetailsFragment", "ClockForFragment", "ClockForStatusFragment",
    };

    [Theory]
    [MemberData(nameof(Screens))]
    public void EachScreen_IsCreatedByName_Inflated_Bound_AndStarted(string name)
    {
        // The approval summary opens an employee's week with these extras.
        Extras extras = null;
        if (name == "ApprovalDetailFragment")
        {
            extras = Extras.Create("StartDateArg", new DateTime(2026, 3, 2));
            extras.Put("EndDateArg", new DateTime(2026, 3, 8));
            extras.Put("EmployeeIdArg", Guid.NewGuid());
            extras.Put("EmployeeNameArg", "Ann Lee");
        }
        // The detail screen looks its session up by ID, so the session is stored before the screen
        // is created.
        if (name == "CollectionDetailFragment")
        {
            var session = new Session { Id = Guid.NewGuid(), Serial = "52000001", Timestamp = DateTime.Now, Clock = DateTime.Now, Records = new List<Fabric.Model.DataObjects.Record>() };
            Fabric.Base.Ioc.Container.GetService<IJobClockSessionLocalDataProvider>().Add(session);
            extras = Extras.Create("sessionId", session.Id);
        }
        // Here the screen is asked for by its name with a namespace prefix, while other tests use
        // the short name.
        var screen = MobileApp.Show(app.Bridge.CreateScreen("mobile.androidos.views." + name, null), extras);

        Assert.Equal(name, screen.GetType().Name);
        Assert.NotNull(screen.View);
        Assert.True(screen.IsResumed);
        Assert.NotNull(((ReactiveUI.IViewFor)screen).ViewModel);
    }

    [Fact]
    public void SignIn_DigitButtons_ChangeThePinText()
    {
        var screen = MobileApp.Show(app.Bridge.CreateScreen("SignInFragment", null));
        var pin = screen.View.FindViewById<TextView>(global::Mobile.AndroidOS.Resource.Id.pinTextView);

        screen.View.FindViewById<Button>(global::Mobile.AndroidOS.Resource.Id.button1).PerformClick();
        screen.View.FindViewById<Button>(global::Mobile.AndroidOS.Resource.Id.button2).PerformClick();

        // Two digit taps show as two masking dots, not as the digits.
        Assert.Equal("••", pin.Text);
    }
}
