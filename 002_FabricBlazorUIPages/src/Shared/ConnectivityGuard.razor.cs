/*
 * Code-behind for a guard component holding its child content and injected connectivity service; L
 * passes a key and arguments to the localizer.
 */
namespace Fabric.Blazor.UI.Pages.Shared;

public partial class ConnectivityGuard
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Inject] private ILocalizationService LocalizationService { get; set; } = null!;
    [Inject] private IConnectivityService ConnectivityService { get; set; } = null!;

    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
}
