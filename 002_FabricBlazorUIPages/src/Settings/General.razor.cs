/*
 * A Blazor page at /settings/general that builds its UI by hand in BuildRenderTree. It shows app
 * and device preferences as text rows, switches, and expandable Telerik panel bars that hold radio
 * groups. OnInitialized builds the radio option lists and copies each preference from the app
 * prefs service into private fields, and rendering reads only those fields. A switch change goes
 * through HandleSwitchChanged and a radio change through one of three handlers; each writes the
 * new value back to the prefs service and updates the matching field, and the radio handlers also
 * refresh the header label. Which rows appear depends on the permission service, two prefs flags
 * and the device platform, all checked again on every render.
 */
using System.Linq.Expressions;
using Fabric.Blazor.UI.Components;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Fabric.Services.Enums;
using Fabric.Services.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Settings;

[Route("/settings/general")]
public class General : ComponentBase
{
    [CascadingParameter]
    public IBlazorHostAccess? HostAccess { get; set; }

    #region Private Properties
        
    private string _deviceName = string.Empty;
    private string _accountText = string.Empty;
    private bool _isCrewConfirmationEnabled = false;
    /// <summary>
    /// Options for the sync picker. Each Id is cast to and from AutoSyncInterval, so an Id must
    /// equal the numeric value of the interval it names.
    /// </summary>
    private List<RadioItem> _syncList = new();
    /// <summary>
    /// Holds an Id from _syncList. UpdateSyncLabel throws if no item has this Id.
    /// </summary>
    private int _chosenSync;
    private string _chosenSyncText = string.Empty;
    private bool _isAskForOutLocationEnabled;
    private bool _isRequireFixEnabled;
    private bool _isRequireLocationServicesEnabled;
    private bool _isSendAfterClockEnabled;
    private bool _isLogOutAfterClockEnabled;
    /// <summary>
    /// Both comment pickers share this one option list.
    /// </summary>
    private List<RadioItem> _clockCommentsList = new();
    private bool _isClockInConfirmationEnabled;
    private int _chosenClockComment;
    private string _chosenClockCommentText = string.Empty;
    private int _chosenCrewComment;
    private string _chosenCrewCommentText = string.Empty;

    #endregion

    #region Injects

    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private IUserPermissionService _userPermissionService { get; set; }
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; }
    [Inject] private IAppPrefsService _appPrefsService { get; set; }
    [Inject] private ILocalizationService _localizationService { get; set; }

    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // OnClose runs the browser's history.back through JS interop, so the back button returns
        // to whatever page came before.
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("General"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Back);
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, async () => await JSRuntime.InvokeVoidAsync("history.back")));
        builder.CloseComponent();

        // Each row keeps a fixed sequence number (4 to 15), even when the rows before it are
        // skipped, so the diff engine can still match rows across renders. Each helper opens a
        // region, so its inner sequence numbers can restart at 0.
        AddPanelBarItem(builder, 4, LineStandard(L("Device nickname"), _deviceName), DeviceNameContent());

        // Only users with app-management permission see the account row, the crew and clock
        // switches, and the sync picker.
        if (_userPermissionService.CanManageApp)
        {
            AddTextItem(builder, 5, L("Account"), _accountText);
            AddSwitchItem(builder, 6, L("Crew confirmation"), _isCrewConfirmationEnabled, SettingItem.CrewConfirmation);
            // The header shows the current label. The radio group gets HandleSyncChanged as
            // OnChange, which saves the value, and a setter as ValueChanged, which keeps the bound
            // field in step.
            AddPanelBarItem(builder, 7, LineStandard(L("Sync"), _chosenSyncText),
                RadioGroup(_syncList, _chosenSync, HandleSyncChanged, value => _chosenSync = value, () => _chosenSync));
            AddSwitchItem(builder, 8, L("Ask for out location"), _isAskForOutLocationEnabled, SettingItem.AskForOutLocation);
            AddSwitchItem(builder, 9, L("Require fix for clock in/out"), _isRequireFixEnabled, SettingItem.RequireFixForClock);
            AddSwitchItem(builder, 10, L("Require location services"), _isRequireLocationServicesEnabled, SettingItem.RequireLocationServices);
            AddSwitchItem(builder, 11, L("Send after clock in/out"), _isSendAfterClockEnabled, SettingItem.SendAfterClock);
            AddSwitchItem(builder, 12, L("Log out after clock in/out"), _isLogOutAfterClockEnabled, SettingItem.LogOutAfterClock);
        }

        if (_appPrefsService.AllowClockEventComment)
        {
            // Unlike the crew picker below, this group is built first and then wrapped in a
            // radio-list div before it becomes the panel content.
            var clockCommentGroup = RadioGroup(_clockCommentsList, _chosenClockComment, HandleClockInOutCommentChanged, value => _chosenClockComment = value, () => _chosenClockComment);
            AddPanelBarItem(builder, 13, LineStandard(L("Clock in/out comments"), _chosenClockCommentText), content =>
            {
                content.OpenElement(0, "div");
                content.AddAttribute(1, "class", "radio-list");
                content.AddContent(2, clockCommentGroup);
                content.CloseElement();
            });
        }

        if (_appPrefsService.AllowGroupClockEventComment)
        {
            // This picker reuses _clockCommentsList, so it offers the same Off/On/In Only/Out Only
            // options, but it reads and writes _chosenCrewComment.
            AddPanelBarItem(builder, 14, LineStandard(L("Crew clock comments"), _chosenCrewCommentText),
                RadioGroup(_clockCommentsList, _chosenCrewComment, HandleClockCrewCommentChanged, value => _chosenCrewComment = value, () => _chosenCrewComment));
        }

        // The clock-in confirmation switch is shown only when the platform is Android.
        if (DeviceInfoService.Platform == DevicePlatform.Android)
        {
            AddSwitchItem(builder, 15, L("Clock in confirmation"), _isClockInConfirmationEnabled, SettingItem.ClockInConfirmation);
        }
    }

    protected override void OnInitialized()
    {
        // The Ids are not in display order. For example, "Every 2 hours" is Id 3 and "Every 4
        // hours" is Id 2. The list order only sets the order of the radio buttons.
        _syncList = new List<RadioItem>()
        {
            new() { Id = 1, Name = L("Each day") },
            new() { Id = 3, Name = L("Every {0} hours", 2) },
            new() { Id = 2, Name = L("Every {0} hours", 4) },
            new() { Id = 0, Name = L("Manual") }
        };

        // The Ids are CommentOptions values 0 to 3. A stored prompt value outside that range makes
        // the label updates throw.
        _clockCommentsList = new List<RadioItem>()
        {
            new() { Id = (int)CommentOptions.Off, Name = L("Off") },
            new() { Id = (int)CommentOptions.On, Name = L("On") },
            new() { Id = (int)CommentOptions.InOnly, Name = L("In Only") },
            new() { Id = (int)CommentOptions.OutOnly, Name = L("Out Only") },
        };

        _deviceName =_appPrefsService.CloudServiceNickname;
        // Any non-null auth token shows "activated"; otherwise the row shows the stored email.
        if(_appPrefsService.CloudServiceAuthToken != null)
        {
            _accountText = L("activated");
        }
        else
        {
            _accountText = _appPrefsService.CloudServiceEmail;
        }
        _isCrewConfirmationEnabled = _appPrefsService.ShowCrewConfirmation;

        // The field must be set before UpdateSyncLabel runs, because the label lookup reads it.
        _chosenSync = (int)_appPrefsService.AutoSync;
        UpdateSyncLabel();
        _isAskForOutLocationEnabled = _appPrefsService.AskOutJobsite;
        _isRequireFixEnabled = _appPrefsService.RequireFix;
        _isRequireLocationServicesEnabled = _appPrefsService.RequireLocationServices;
        _isSendAfterClockEnabled = _appPrefsService.SendAfterClockIn;
        _isLogOutAfterClockEnabled = _appPrefsService.AutoLogout;
        _chosenClockComment = _appPrefsService.AllowClockEventCommentPrompt;
        UpdateClockCommentLabel();
        _chosenCrewComment = _appPrefsService.AllowGroupClockEventCommentPrompt;
        UpdateCrewCommentLabel();
        _isClockInConfirmationEnabled = _appPrefsService.ShowEmployeeConfirmation;
    }

    /// <summary>
    /// Receives the boxed Id of the chosen radio item; the cast throws if the value is not an int.
    /// The callback is created with this component as receiver, so Blazor re-renders after it
    /// returns and no explicit StateHasChanged is needed.
    /// </summary>
    private void HandleSyncChanged(object newValue)
    {
        _chosenSync = (int)newValue;
        _appPrefsService.AutoSync = (AutoSyncInterval)_chosenSync;
        UpdateSyncLabel();
    }

    private void UpdateSyncLabel()
    {
        // First throws InvalidOperationException when _chosenSync matches no option, for example a
        // stored AutoSync value that has no entry here.
        var chosenItem = _syncList.First(x => x.Id == _chosenSync);
        _chosenSyncText = chosenItem.Name;
    }

    private void HandleClockInOutCommentChanged(object newValue)
    {
        _chosenClockComment = (int)newValue;
        _appPrefsService.AllowClockEventCommentPrompt = _chosenClockComment;
        UpdateClockCommentLabel();
    }

    private void UpdateClockCommentLabel()
    {
        // Throws if the stored prompt value is not one of the CommentOptions Ids.
        var chosenItem = _clockCommentsList.First(x => x.Id == _chosenClockComment);
        _chosenClockCommentText = chosenItem.Name;
    }

    private void HandleClockCrewCommentChanged(object newValue)
    {
        _chosenCrewComment = (int)newValue;
        _appPrefsService.AllowGroupClockEventCommentPrompt = _chosenCrewComment;
        UpdateCrewCommentLabel();
    }

    private void UpdateCrewCommentLabel()
    {
        // Uses the same shared list as the clock-comment label, so the same 0-to-3 range rule
        // applies.
        var chosenItem = _clockCommentsList.First(x => x.Id == _chosenCrewComment);
        _chosenCrewCommentText = chosenItem.Name;
    }

    /// <summary>
    /// Maps the switch that fired to its preference. The preference is written first and the local
    /// field second, so the next render shows the saved state. A SettingItem with no case changes
    /// nothing but still causes a render.
    /// </summary>
    private void HandleSwitchChanged(SettingItem type, bool newValue)
    {
        switch (type)
        {
            case SettingItem.CrewConfirmation:
                _appPrefsService.ShowCrewConfirmation = newValue;
                _isCrewConfirmationEnabled = newValue;
                break;
            case SettingItem.AskForOutLocation:
                _appPrefsService.AskOutJobsite = newValue;
                _isAskForOutLocationEnabled = newValue;
                break;
            case SettingItem.RequireFixForClock:
                _appPrefsService.RequireFix = newValue;
                _isRequireFixEnabled = newValue;
                break;
            case SettingItem.RequireLocationServices:
                _appPrefsService.RequireLocationServices = newValue;
                _isRequireLocationServicesEnabled = newValue;
                break;
            case SettingItem.SendAfterClock:
                _appPrefsService.SendAfterClockIn = newValue;
                _isSendAfterClockEnabled = newValue;
                break;
            case SettingItem.LogOutAfterClock:
                _appPrefsService.AutoLogout = newValue;
                _isLogOutAfterClockEnabled = newValue;
                break;
            case SettingItem.ClockInConfirmation:
                _appPrefsService.ShowEmployeeConfirmation = newValue;
                _isClockInConfirmationEnabled = newValue;
                break;
        }
        
        // Requests a render so the switch row picks up the updated field.
        StateHasChanged();
    }

    #region Rendering

    /// <summary>
    /// Wraps a header and content into a TelerikPanelBar with a single expandable item. The caller
    /// supplies both fragments, so the same shape serves the nickname, sync and comment rows.
    /// </summary>
    private void AddPanelBarItem(RenderTreeBuilder builder, int sequence, RenderFragment header, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "standard-listview-item");
        builder.OpenComponent<TelerikPanelBar>(2);
        builder.AddComponentParameter(3, "Class", "no-selection-panelbar full-width");
        // A one-element list makes the panel bar show exactly one item. The templates ignore the
        // item's value.
        builder.AddComponentParameter(4, "Data", new List<object> { 0 });
        builder.AddComponentParameter(5, "PanelBarBindings", (RenderFragment)(bindings =>
        {
            bindings.OpenComponent<PanelBarBinding>(0);
            // The first binding supplies the header template and the second the content template;
            // both templates return the captured fragments.
            bindings.AddComponentParameter(1, "HeaderTemplate", (RenderFragment<object>)(_ => header));
            bindings.CloseComponent();
            bindings.OpenComponent<PanelBarBinding>(2);
            bindings.AddComponentParameter(3, "ContentTemplate", (RenderFragment<object>)(_ => content));
            bindings.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void AddTextItem(RenderTreeBuilder builder, int sequence, string title, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "standard-listview-item");
        builder.AddContent(2, LineStandard(title, text));
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The lambda captures item, so one handler serves every switch. The value passed in is the
    /// field as it was at this render.
    /// </summary>
    private void AddSwitchItem(RenderTreeBuilder builder, int sequence, string title, bool value, SettingItem item)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "standard-listview-item");
        builder.AddContent(2, LineStandard(title, subitem =>
        {
            subitem.OpenComponent<TelerikSwitch<bool>>(0);
            subitem.AddComponentParameter(1, "Value", value);
            subitem.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<bool>(this, val => HandleSwitchChanged(item, val)));
            subitem.CloseComponent();
        }));
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps plain text in a fragment and passes it to the fragment overload, so text rows and
    /// switch rows share one layout.
    /// </summary>
    private static RenderFragment LineStandard(string title, string text)
    {
        return LineStandard(title, subitem => subitem.AddContent(0, text));
    }

    /// <summary>
    /// Lays out a line-standard div with a title div and a subitem div inside it; the subitem can
    /// be text or any component.
    /// </summary>
    private static RenderFragment LineStandard(string title, RenderFragment subitem) => line =>
    {
        line.OpenElement(0, "div");
        line.AddAttribute(1, "class", "line-standard");
        line.OpenElement(2, "div");
        line.AddAttribute(3, "class", "text-line-title");
        line.AddContent(4, title);
        line.CloseElement();
        line.OpenElement(5, "div");
        line.AddAttribute(6, "class", "text-line-subitem");
        line.AddContent(7, subitem);
        line.CloseElement();
        line.CloseElement();
    };

    /// <summary>
    /// The panel explains what the nickname is for and shows it in a read-only text box, so it
    /// cannot be edited on this page.
    /// </summary>
    private RenderFragment DeviceNameContent() => content =>
    {
        content.OpenElement(0, "div");
        content.AddAttribute(1, "class", "center-in-parent");
        content.OpenElement(2, "p");
        content.AddContent(3, L("The device nickname is used by the office to identify the data sent from this device."));
        content.CloseElement();
        content.OpenElement(4, "div");
        content.OpenComponent<TelerikTextBox>(5);
        content.AddComponentParameter(6, "Value", _deviceName);
        content.AddComponentParameter(7, "ReadOnly", true);
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();
    };

    /// <summary>
    /// Renders a TelerikRadioGroup keyed on RadioItem.Id, with Name as the label. Value,
    /// ValueChanged and ValueExpression together form a two-way binding on the caller's field,
    /// while onChange saves the choice.
    /// </summary>
    private RenderFragment RadioGroup(List<RadioItem> items, int value, Action<object> onChange, Action<int> valueChanged, Expression<Func<int>> valueExpression) => group =>
    {
        group.OpenComponent<TelerikRadioGroup<RadioItem, int>>(0);
        group.AddComponentParameter(1, "Data", items);
        group.AddComponentParameter(2, "Class", "custom-radio-group");
        group.AddComponentParameter(3, "ValueField", "Id");
        group.AddComponentParameter(4, "TextField", "Name");
        group.AddComponentParameter(5, "OnChange", EventCallback.Factory.Create<object>(this, onChange));
        group.AddComponentParameter(6, "LabelPosition", RadioGroupLabelPosition.After);
        group.AddComponentParameter(7, "Value", value);
        group.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<int>(this, valueChanged));
        group.AddComponentParameter(9, "ValueExpression", valueExpression);
        group.CloseComponent();
    };

    #endregion

    #region Helpers
   
    /// <summary>
    /// Passes the text and any format arguments to the localization service, as in "Every {0}
    /// hours" with 2.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return _localizationService.Localize(s, args);
    }

    
    /// <summary>
    /// ValueField and TextField name these properties by string, so renaming either one breaks the
    /// radio groups.
    /// </summary>
    private class RadioItem
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// The default numbering, 0 to 3, supplies the stored comment-prompt values, so reordering
    /// these members would change what saved preferences mean.
    /// </summary>
    private enum CommentOptions
    {
        Off,
        On,
        InOnly,
        OutOnly
    }

    /// <summary>
    /// Tells HandleSwitchChanged which preference a switch controls.
    /// </summary>
    private enum SettingItem
    {
        CrewConfirmation,
        AskForOutLocation,
        RequireFixForClock,
        RequireLocationServices,
        SendAfterClock,
        LogOutAfterClock,
        ClockInConfirmation,
    }

    #endregion
}
