/*
 * Shows a modal Telerik window in which the user draws a signature to approve a pay period, with
 * the UI built in BuildRenderTree rather than in markup. A parent calls Open with a
 * PayPeriodApprovalSummary, which clears any earlier signature, stores the summary and shows the
 * window. The signature pad writes each change into _signatureValue, and the Submit button stays
 * disabled while that value is empty. Submitting closes the window, then passes the stored summary
 * and the signature to SignatureSubmitted, and analytics events are recorded when the window opens
 * and on approve.
 */
using System.Linq.Expressions;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using static Fabric.Services.AnalyticsService;

namespace Fabric.Blazor.UI.Pages.Approvals;

public class ApprovalSignature : ComponentBase
{
    /// <summary>
    /// Added as an empty attribute to each div so the component's scoped CSS rules match these
    /// elements.
    /// </summary>
    private const string CssScope = "b-9n94lmwqqs";

    [Parameter]
    public EventCallback<(PayPeriodApprovalSummary, string)> SignatureSubmitted { get; set; }
    
    [Parameter]
    public bool ApprovalMessageEnabled { get; set; }
    
    [Parameter]
    public string ApprovalMessage { get; set; }
    
    [Inject]
    private IDeviceInfoService DeviceInfoService { get; set; }
    
    [Inject]
    private IAnalyticsService AnalyticsService { get; set; }
    
    [Inject]
    private ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// Open replaces this; until then it holds a fresh empty summary rather than null.
    /// </summary>
    private PayPeriodApprovalSummary _payPeriodSummary = new();
    private string _signatureValue = string.Empty;
    
    private bool IsOpen { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikWindow>(0);
        builder.AddComponentParameter(1, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(2, "Modal", true);
        builder.AddComponentParameter(3, "Width", "400px");
        builder.AddComponentParameter(4, "Height", "800px");
        // On tablets the window opens at its 400x800 size and gets the Maximize action added
        // below; on other devices it fills the screen and has no window actions.
        builder.AddComponentParameter(5, "State", DeviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(6, "Visible", IsOpen);
        // Keeps IsOpen in step when the window changes its own visibility, so the next render does
        // not show it again.
        builder.AddComponentParameter(7, "VisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { IsOpen = value; }));
        builder.AddAttribute(8, "WindowActions", (RenderFragment)(actions =>
        {
            if (DeviceInfoService.IsTablet)
            {
                actions.OpenComponent<WindowAction>(9);
                actions.AddComponentParameter(10, "Name", "Maximize");
                actions.CloseComponent();
            }
        }));
        builder.AddAttribute(11, "WindowContent", (RenderFragment)(content =>
        {
            content.OpenComponent<NavigationBar>(12);
            content.AddComponentParameter(13, "Title", L("Approvals"));
            content.AddComponentParameter(14, "OnClose", EventCallback.Factory.Create(this, Close));
            content.CloseComponent();

            content.OpenElement(16, "div");
            content.AddAttribute(17, "class", "signature-container");
            content.AddAttribute(18, CssScope);

            if (ApprovalMessageEnabled)
            {
                content.OpenElement(19, "div");
                content.AddAttribute(20, "class", "approval-message");
                content.AddAttribute(21, CssScope);
                content.AddContent(22, ApprovalMessage);
                content.CloseElement();
            }

            content.OpenElement(23, "div");
            content.AddAttribute(24, "class", "signature-capture");
            content.AddAttribute(25, CssScope);
            content.OpenComponent<TelerikSignature>(26);
            content.AddComponentParameter(27, "Width", "350px");
            content.AddComponentParameter(28, "Height", "200px");
            content.AddComponentParameter(29, "Rounded", "lg");
            content.AddComponentParameter(30, "FillMode", "outline");
            content.AddComponentParameter(31, "BackgroundColor", "lightgray");
            content.AddComponentParameter(32, "Value", _signatureValue);
            content.AddComponentParameter(33, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => { _signatureValue = value; }));
            content.AddComponentParameter(34, "ValueExpression", (Expression<Func<string>>)(() => _signatureValue));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(36, "div");
            content.AddAttribute(37, "class", "signature-submit");
            content.AddAttribute(38, CssScope);
            content.OpenComponent<TelerikButton>(39);
            content.AddComponentParameter(40, "Enabled", !string.IsNullOrEmpty(_signatureValue));
            content.AddComponentParameter(41, "ThemeColor", "primary");
            content.AddComponentParameter(42, "FillMode", "solid");
            content.AddComponentParameter(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveSignature));
            content.AddAttribute(44, "ChildContent", (RenderFragment)(buttonContent =>
            {
                buttonContent.AddContent(45, L("Submit"));
            }));
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }

    private async Task SaveSignature()
    {
        // Closes before raising the callback, so the parent's handler runs with the window already
        // hidden.
        Close();
        await SignatureSubmitted.InvokeAsync((_payPeriodSummary, _signatureValue));
        AnalyticsService.Tap(Feature.ApprovalSignature, Property.ApprovalActionApprove);
    }

    /// <summary>
    /// Looks up the localized text for a key through the localization service and passes any format
    /// arguments on to it.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
    
    public void Open(PayPeriodApprovalSummary payPeriodSummary)
    {
        // Clears the previous signature so that reopening for another pay period starts with an
        // empty pad and a disabled Submit button.
        _signatureValue = string.Empty;
        _payPeriodSummary = payPeriodSummary;
        IsOpen = true;
        StateHasChanged();
        AnalyticsService.Show(Feature.ApprovalSignature);
    }

    private void Close()
    {
        IsOpen = false;
        StateHasChanged();
    }
}
