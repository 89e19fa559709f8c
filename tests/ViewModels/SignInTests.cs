/*
 * Tests the PIN keypad. Digits build up a PIN shown as dots, and sign-in is handed to the host as
 * a notification carrying the PIN and the view model's id. An error locks the keypad for a while.
 * Sign-in needs at least four digits, and at most ten are kept.
 */
using Fabric.Services;
using Fabric.Services.Data;
using Fabric.Services.Data.JobClock;
using Fabric.ViewModels;
using Xunit;

namespace Fabric.Tests.ViewModels;

public class SignInTests
{
    static (SignInViewModel Vm, ViewModelHost Host) Open()
    {
        var host = new ViewModelHost();
        var device = Fake<IDeviceInfoService>.New().On("get_Platform", Fabric.Services.DevicePlatform.Android);
        var vm = new SignInViewModel(host.Analytics.Instance, new JobClockLocalDataProvider(host.Db), device.Instance,
            host.Localization, host.Notifications.Instance, host.Session, host.Prefs);
        return (host.Open(vm, bind: true), host);
    }

    /// <summary>
    /// Each character becomes one AddDigitCommand call with a one-character string.
    /// </summary>
    static void Type(SignInViewModel vm, string digits)
    {
        foreach (var digit in digits)
        {
            vm.AddDigitCommand.Execute(digit.ToString());
        }
    }

    [Fact]
    public void SignIn_SendsThePinShownAsDots_OnlyFromFourDigits()
    {
        var (vm, host) = Open();

        Type(vm, "123");
        vm.SignInCommand.Execute(null);
        Assert.Empty(host.Notifications.CallsTo("Notify"));
        // Three digits give a snackbar instead of a notification. The digits are kept, so one more
        // makes four.
        Assert.Single(host.Navigation.CallsTo("ShowSnackbar"));

        Type(vm, "4");
        vm.SignInCommand.Execute(null);

        Assert.Equal("••••", vm.PinText);
        var data = (IDictionary<string, string>)host.Notifications.CallsTo("Notify").Single()[1];
        Assert.Equal("signIn", data["action"]);
        Assert.Equal("1234", data["pin"]);
        Assert.Equal(vm.Id.ToString(), data["viewModelId"]);
    }

    [Fact]
    public void SignIn_KeepsAtMostTenDigits_AndClearStartsOver()
    {
        var (vm, host) = Open();

        Type(vm, "123456789012");
        // Of twelve digits typed, only the first ten are kept.
        Assert.Equal(10, vm.PinText.Length);
        Assert.False(vm.IsHintVisible);

        vm.ClearCommand.Execute(null);
        Assert.Equal(string.Empty, vm.PinText);
        Assert.True(vm.IsHintVisible);

        Type(vm, "9876");
        vm.SignInCommand.Execute(null);
        Assert.Equal("9876", ((IDictionary<string, string>)host.Notifications.CallsTo("Notify").Single()[1])["pin"]);
    }

    [Fact]
    public void SignIn_AfterAnErrorTheKeypadIsLockedForTwoSeconds()
    {
        var (vm, host) = Open();
        Type(vm, "1234");

        // The error clears the PIN, and digits and sign-in are ignored until it hides.
        vm.ShowErrorCommand.Execute(null);
        Type(vm, "5678");
        vm.SignInCommand.Execute(null);

        Assert.True(vm.IsErrorVisible);
        Assert.Equal(string.Empty, vm.PinText);
        Assert.Empty(host.Notifications.CallsTo("Notify"));

        // Polls every 100 ms for up to ten seconds of real time, so a lock that never lifts fails
        // the assertion instead of hanging the test.
        var until = DateTime.UtcNow.AddSeconds(10);
        while (vm.IsErrorVisible && DateTime.UtcNow < until)
        {
            Thread.Sleep(100);
        }
        Assert.False(vm.IsErrorVisible);
        Type(vm, "5678");
        Assert.Equal("••••", vm.PinText);
    }
}
