/*
 * A Blazor page at /cloudsettings where the user picks a cloud environment and sees its API and
 * service URLs. Picking a button runs HandleSelectedIndexChange, which writes the environment id,
 * name, AWS flag and three URLs into IAppPrefsService. It also copies the URLs into component
 * fields for rendering and recolors the buttons. The "Other" environment takes its URLs from the
 * stored custom preferences, and edits in the text areas write back to both the active and the
 * custom preferences. OnInitialized restores the saved environment through the same handler before
 * the first render. Closing goes back in browser history or dismisses through the host.
 */
#nullable enable

using Fabric.Base;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.CloudSettings;


[Route("/cloudsettings")]
public class CloudSettings : ComponentBase
{
    /// <summary>
    /// Each member's integer value is saved as EnvironmentId and used as an index into
    /// EnvironmentButtonColor, so reordering members changes both the meaning of saved ids and
    /// which button is highlighted. Production must stay 0 for the AwsEnvironment rule below. Other
    /// carries no attribute and is built from preferences at selection time.
    /// </summary>
    public enum Environments
    {
        [EnvironmentOption(name: "PROD", apiV3Url: "api.timekeeping.example", apiV4Url: "app.timekeeping.example", cloudServiceUrl: "services.timeclock.example", value: Environments.Production)]
        Production,
        [EnvironmentOption(name: "PREPROD", apiV3Url: "api.preprod-cloud.example", apiV4Url: "app.preprod-cloud.example", cloudServiceUrl: "services.preprod.timeclock.example", value: Environments.Preprod)]
        Preprod,
        [EnvironmentOption(name: "QA2", apiV3Url: "api.qa2-cloud.example", apiV4Url: "app.qa2-cloud.example", cloudServiceUrl: "services.test.timeclock.example", value: Environments.QA2)]
        QA2,
        [EnvironmentOption(name: "QA5", apiV3Url: "api.qa5-cloud.example", apiV4Url: "app.qa5-cloud.example", cloudServiceUrl: "services.test.timeclock.example", value: Environments.QA5)]
        QA5,
        [EnvironmentOption(name: "QA6", apiV3Url: "api.qa6-cloud.example", apiV4Url: "app.qa6-cloud.example", cloudServiceUrl: "services.test.timeclock.example", value: Environments.QA6)]
        QA6,
        [EnvironmentOption(name: "QA9", apiV3Url: "api.qa9-cloud.example", apiV4Url: "app.qa9-cloud.example", cloudServiceUrl: "services.test.timeclock.example", value: Environments.QA9)]
        QA9,
        [EnvironmentOption(name: "QA10", apiV3Url: "api.qa10-cloud.example", apiV4Url: "app.qa10-cloud.example", cloudServiceUrl: "services.test.timeclock.example", value: Environments.QA10)]
        QA10,
        Other,
    }

    /// <summary>
    /// Holds the fixed name and URLs of one predefined environment. HandleSelectedIndexChange reads
    /// it from the enum member, or builds one by hand for Other.
    /// </summary>
    public class EnvironmentOptionAttribute : Attribute
    {
        public string Name { get; private set; }
        public string ApiV3Url { get; private set; }
        public string ApiV4Url { get; private set; }
        public string CloudServiceUrl { get; private set; }
        public int DisplayOrder { get; private set; }
        public Environments Value { get; private set; }

        public EnvironmentOptionAttribute(string name, string apiV3Url, string apiV4Url, string cloudServiceUrl, Environments value, int displayOrder = -1)
        {
            Name = name;
            ApiV3Url = apiV3Url;
            ApiV4Url = apiV4Url;
            CloudServiceUrl = cloudServiceUrl;
            DisplayOrder = displayOrder;
            Value = value;
        }
    }

    /// <summary>
    /// Cascaded from an ancestor and used only by the close handler, which guards it with a
    /// null-conditional call.
    /// </summary>
    [CascadingParameter]
    public required IBlazorHostAccess HostAccess { get; set; }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Inject]
    private IAppPrefsService AppPrefsService { get; set; }

    [Inject]
    private IAnalyticsService AnalyticsService { get; set; }

    /// <summary>
    /// Indexed by the enum's integer value, so its 20 slots cover Production (0) through Other (7).
    /// Entries stay null until UpdateEnvironmentButtonColors runs, which OnInitialized triggers
    /// before the first render.
    /// </summary>
    private string[] EnvironmentButtonColor = new string[20];

    private Environments SelectedEnvironmentIndex { get; set; }

    private bool AreUrlsDisabled { get; set; }

    private string V3ApiUrl { get; set; }

    private string V4ApiUrl { get; set; }

    private string CloudServiceUrl { get; set; }

    private string CompanyId { get; set; }

    /// <summary>
    /// The render tree is built by hand with fixed sequence numbers. The helpers wrap their output
    /// in regions, so each can number its own frames from 0 without clashing with the numbers here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", "Cloud Settings");
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, new Action(HandleCloseButton)));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "data-test-cloud-settings-page container");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "child");
        builder.OpenElement(7, "table");

        builder.OpenElement(8, "tr");
        AddEnvironmentButton(builder, 9, "data-test-prod", "PROD", Environments.Production);
        AddEnvironmentButton(builder, 10, "data-test-stage", "PREPROD", Environments.Preprod);
        AddEnvironmentButton(builder, 11, "data-test-qa2", "QA2", Environments.QA2);
        AddEnvironmentButton(builder, 12, "data-test-qa5", "QA5", Environments.QA5);
        builder.CloseElement();

        builder.OpenElement(13, "tr");
        AddEnvironmentButton(builder, 14, "data-test-qa6", "QA6", Environments.QA6);
        AddEnvironmentButton(builder, 15, "data-test-qa9", "QA9", Environments.QA9);
        AddEnvironmentButton(builder, 16, "data-test-qa10", "QA10", Environments.QA10);
        AddEnvironmentButton(builder, 17, "data-test-other", "OTHER", Environments.Other);
        builder.CloseElement();

        builder.CloseElement();

        // Each field shows the value held in its component field at render time, and each edit
        // goes through its handler to the preferences.
        AddUrlField(builder, 18, "V3 API URL", V3ApiUrl, HandleV3ApiUrlChange, "data-test-v3apiurl");
        AddUrlField(builder, 19, "V4 API URL", V4ApiUrl, HandleV4ApiUrlChange, "data-test-v4apiurl");
        AddUrlField(builder, 20, "Cloud Service URL", CloudServiceUrl, HandleCloudServiceUrlChange, "data-test-cloudserviceurl");

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "with-top-space");
        builder.OpenComponent<TelerikFloatingLabel>(23);
        builder.AddComponentParameter(24, "Text", "Company ID");
        builder.AddComponentParameter(25, "Class", "wide-input");
        // The Company ID box is always disabled because the value is display-only and comes from
        // the preferences.
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<TelerikTextBox>(27);
            content.AddComponentParameter(28, "Enabled", false);
            content.AddComponentParameter(29, "Class", "data-test-companyid");
            content.AddComponentParameter(30, "Value", CompanyId);
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void AddEnvironmentButton(RenderTreeBuilder builder, int sequence, string testClass, string label, Environments environment)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "td");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", $"{testClass} button");
        // The button background comes from the slot for its enum value. For example, QA5 is 3 and
        // reads EnvironmentButtonColor[3], which is "#dddddd" when QA5 is selected and "#ffffff"
        // otherwise.
        builder.AddAttribute(3, "style", "background-color: " + EnvironmentButtonColor[(int)environment]);
        // The lambda captures this call's environment, so each button selects its own member.
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => HandleSelectedIndexChange(e, environment)));
        builder.AddContent(5, label);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddUrlField(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> onChange, string testClass)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "with-top-space");
        builder.OpenComponent<TelerikFloatingLabel>(2);
        builder.AddComponentParameter(3, "Text", label);
        builder.AddComponentParameter(4, "Class", "wide-input");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<TelerikTextArea>(6);
            // The "Enabled" parameter receives AreUrlsDisabled, which is true only while Other is
            // selected. The URL text areas are therefore editable only in that state.
            content.AddComponentParameter(7, "Enabled", AreUrlsDisabled);
            content.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, onChange));
            content.AddComponentParameter(9, "Value", value);
            content.AddComponentParameter(10, "Class", testClass);
            content.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        // The stored integer is cast without checking. Enum.IsDefined then rejects values with no
        // member: a stored 42 falls back to Production.
        SelectedEnvironmentIndex = (Environments)AppPrefsService.EnvironmentId;
        if (!Enum.IsDefined(typeof(Environments), SelectedEnvironmentIndex))
        {
            SelectedEnvironmentIndex = Environments.Production;
        }

        var companyId = AppPrefsService.CloudServiceCompanyId;

        // An empty Guid is shown as "not available" instead of zeros.
        CompanyId = companyId == Guid.Empty ? "not available" : companyId.ToString();
        // Running the selection handler here also rewrites the active URL preferences. For a
        // predefined environment they are reset to the attribute's URLs every time the page opens.
        HandleSelectedIndexChange(EventArgs.Empty, SelectedEnvironmentIndex);

        AnalyticsService.Show(Fabric.Services.AnalyticsService.Feature.CloudSettings);
    }

    private void HandleSelectedIndexChange(EventArgs eventArgs, Environments index)
    {
        // This must be set before the URL handlers run, because they check
        // SelectedEnvironmentIndex to decide whether to also save custom URLs. A preset selection
        // therefore leaves the custom URLs untouched.
        SelectedEnvironmentIndex = index;

        EnvironmentOptionAttribute option;
        if (index == Environments.Other)
        {
            option = new EnvironmentOptionAttribute(
                name: "CUSTOM",
                apiV3Url: AppPrefsService.V3ApiCustomUrl,
                apiV4Url: AppPrefsService.V4ApiCustomUrl,
                cloudServiceUrl: AppPrefsService.CloudServiceCustomUrl,
                value: Environments.Other
                );
        }
        else
        {
            // Throws when the member has no EnvironmentOption attribute, so every member except
            // Other needs one.
            option = index.GetAttributeFirstOrDefault<EnvironmentOptionAttribute, Environments>() ?? throw new Exception("Unable to locate selected environment");
        }

        AppPrefsService.EnvironmentId = (int)SelectedEnvironmentIndex;
        AppPrefsService.EnvironmentName = option.Name;      
        // Production is the only environment with AwsEnvironment 0; every other member, including
        // Other, gets 1. For example, QA2 (2) gives 1.
        AppPrefsService.AwsEnvironment = (SelectedEnvironmentIndex != 0) ? 1 : 0;

        // These calls update both the rendered fields and the active preferences. For Other they
        // write the custom URLs back to themselves unchanged.
        HandleV3ApiUrlChange(value: option.ApiV3Url);
        HandleV4ApiUrlChange(value: option.ApiV4Url);
        HandleCloudServiceUrlChange(value: option.CloudServiceUrl);
        AreUrlsDisabled = SelectedEnvironmentIndex == Environments.Other;

        // Runs last so the highlight matches the selection just stored.
        UpdateEnvironmentButtonColors();
    }

    private void HandleV3ApiUrlChange(string value)
    {
        V3ApiUrl = AppPrefsService.V3ApiUrl = value;
        if (SelectedEnvironmentIndex == Environments.Other)
        {
            AppPrefsService.V3ApiCustomUrl = value;
        }
    }

    private void HandleV4ApiUrlChange(string value)
    {
        V4ApiUrl = AppPrefsService.V4ApiUrl = value;
        if (SelectedEnvironmentIndex == Environments.Other)
        {
            AppPrefsService.V4ApiCustomUrl = value;
        }
    }

    private void HandleCloudServiceUrlChange(string value)
    {
        CloudServiceUrl = AppPrefsService.CloudServiceUrl = value;
        if (SelectedEnvironmentIndex == Environments.Other)
        {
            AppPrefsService.CloudServiceCustomUrl = value;
        }
    }

    private void UpdateEnvironmentButtonColors()
    {
        // Replaces the whole array with 20 white entries, clearing the previous highlight, before
        // marking the selected slot grey.
        EnvironmentButtonColor = EnvironmentButtonColor.Select(c => "#ffffff").ToArray();
        EnvironmentButtonColor[(int)SelectedEnvironmentIndex] = "#dddddd";
    }

    /// <summary>
    /// The handler is async void and is wrapped as an Action, so exceptions from the JS calls are
    /// not awaited by the caller. A history longer than 2 goes back one page. Otherwise, for
    /// example at length 2, the host dismisses the page.
    /// </summary>
    private async void HandleCloseButton()
    {
        int historyLength = await JSRuntime.InvokeAsync<int>("getHistoryLength");

        if (historyLength > 2)
        {
            await JSRuntime.InvokeVoidAsync("history.back");
        }
        else
        {
            HostAccess?.Dismiss();
        }
    }
}
