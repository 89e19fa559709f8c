/*
 * Renders a card where the user enters a setup code and an employee PIN, picks a cloud
 * environment, and provisions the app. A three-value state field drives the view. It enables the
 * inputs and the button only while unprovisioned, swaps the status text for a loader while
 * provisioning, and sets the status colour. At init the state depends on whether the preferences
 * hold an employee GUID. The button writes the chosen environment's URLs into the preferences,
 * calls the provisioning service and stores the returned company id. Reaching the provisioned
 * state by either path raises OnProvisioningComplete.
 */
namespace Fabric.Blazor.UI.Pages.Provisioning
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using System.Linq.Expressions;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;
    using Fabric.Blazor.UI.Components;
    using static Fabric.Base.Ioc;
    using Fabric.Services;
    using Fabric.Blazor.UI.Pages.CloudSettings;
    using Fabric.Base;
    using Newtonsoft.Json;
    using Fabric.Model;

    public class Provisioning : ComponentBase
    {
        [Inject] private IAppPrefsService _appPrefsService { get; set; }
        [Inject] private IProvisioningService _provisioningService { get; set; }

        /// <summary>
        /// Raised by TransitionToState each time the state becomes Provisioned, including at init
        /// when an employee GUID is already stored.
        /// </summary>
        [Parameter] public EventCallback OnProvisioningComplete { get; set; }

        private string _setupCode = string.Empty;
        private string _employeePin = string.Empty;

        private string _statusMessage = string.Empty;
        private string _statusColor = string.Empty;

        /// <summary>
        /// Filled once in OnInitializedAsync with only those environments whose enum value carries
        /// an EnvironmentOptionAttribute; the dropdown reads each entry's Name and Value.
        /// </summary>
        private List<CloudSettings.EnvironmentOptionAttribute> _environmentsList;
        private CloudSettings.Environments _selectedEnvironment = CloudSettings.Environments.QA10;

        private enum ProvisioningState
        {
            Unprovisioned,
            Provisioning,
            Provisioned
        }
        /// <summary>
        /// Set only through TransitionToState, which also updates the status text and colour to
        /// match the new state.
        /// </summary>
        private ProvisioningState _state;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                cardBuilder.OpenComponent<CardBody>(2);
                cardBuilder.AddAttribute(3, "ChildContent", (RenderFragment)RenderCardBody);
                cardBuilder.CloseComponent();
                // Sequence numbers here resume at 60, past the 4–59 range used inside the body
                // fragment, and the actions fragment continues from 64.
                cardBuilder.AddMarkupContent(60, "\n    ");
                cardBuilder.OpenComponent<CardActions>(61);
                cardBuilder.AddComponentParameter(62, "Layout", CardActionsLayout.Center);
                cardBuilder.AddAttribute(63, "ChildContent", (RenderFragment)RenderCardActions);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCardBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "status-area");
            builder.AddAttribute(6, "style", "background-color: " + _statusColor + ";");
            builder.AddAttribute(7, "b-wjc4q0mkc7");
            // While provisioning, a loader replaces the status text; _statusMessage itself is left
            // unchanged.
            if (_state == ProvisioningState.Provisioning)
            {
                builder.OpenComponent<TelerikLoader>(8);
                builder.CloseComponent();
            }
            else
            {
                builder.AddContent(9, _statusMessage);
            }
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n        ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "provisioning-wrapper");
            builder.AddAttribute(13, "b-wjc4q0mkc7");

            // Each RenderTextField call uses sequence numbers from its start to start+14, so the
            // setup code field takes 14–28 and the markup after it takes 29; the PIN field
            // likewise takes 30–44. The fifth argument is the MaxLength: 14 characters for the
            // setup code, 36 for the PIN.
            RenderTextField(builder, 14, "Setup Code", "data-test-setupcode", 14, _setupCode, v => _setupCode = v, () => _setupCode);
            builder.AddMarkupContent(29, "\n            ");
            RenderTextField(builder, 30, "Employee PIN", "data-test-employeepin", 36, _employeePin, v => _employeePin = v, () => _employeePin);
            builder.AddMarkupContent(45, "\n            ");

            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "provisioning-div");
            builder.AddAttribute(48, "b-wjc4q0mkc7");
            builder.OpenComponent<TelerikFloatingLabel>(49);
            builder.AddComponentParameter(50, "Text", "Environment");
            builder.AddComponentParameter(51, "Class", "full-width");
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(labelBuilder =>
            {
                labelBuilder.OpenComponent<TelerikDropDownList<CloudSettings.EnvironmentOptionAttribute, CloudSettings.Environments>>(53);
                labelBuilder.AddComponentParameter(54, "Data", _environmentsList);
                labelBuilder.AddComponentParameter(55, "TextField", "Name");
                labelBuilder.AddComponentParameter(56, "ValueField", "Value");
                labelBuilder.AddComponentParameter(57, "Value", _selectedEnvironment);
                // Selection writes straight into _selectedEnvironment, which starts at QA10 and is
                // read by HandleProvisionButton.
                labelBuilder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<CloudSettings.Environments>(this, v => _selectedEnvironment = v));
                labelBuilder.AddComponentParameter(59, "ValueExpression", (Expression<Func<CloudSettings.Environments>>)(() => _selectedEnvironment));
                labelBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Renders a labelled text box bound two ways through setValue and valueExpression, using
        /// frame sequences sequence through sequence+14, so callers must leave that span free. The
        /// box is enabled only in the Unprovisioned state, which locks the inputs during and after
        /// provisioning.
        /// </summary>
        private void RenderTextField(RenderTreeBuilder builder, int sequence, string label, string testClass, int maxLength, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "provisioning-div");
            builder.AddAttribute(sequence + 2, "b-wjc4q0mkc7");
            builder.OpenComponent<TelerikFloatingLabel>(sequence + 3);
            builder.AddComponentParameter(sequence + 4, "Text", label);
            builder.AddComponentParameter(sequence + 5, "Class", "full-width");
            builder.AddAttribute(sequence + 6, "ChildContent", (RenderFragment)(labelBuilder =>
            {
                labelBuilder.OpenComponent<TelerikTextBox>(sequence + 7);
                labelBuilder.AddComponentParameter(sequence + 8, "Class", testClass);
                labelBuilder.AddComponentParameter(sequence + 9, "Placeholder", label);
                labelBuilder.AddComponentParameter(sequence + 10, "MaxLength", (int?)maxLength);
                labelBuilder.AddComponentParameter(sequence + 11, "Enabled", _state == ProvisioningState.Unprovisioned);
                labelBuilder.AddComponentParameter(sequence + 12, "Value", value);
                labelBuilder.AddComponentParameter(sequence + 13, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                labelBuilder.AddComponentParameter(sequence + 14, "ValueExpression", valueExpression);
                labelBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void RenderCardActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(64);
            builder.AddComponentParameter(65, "ThemeColor", "primary");
            builder.AddComponentParameter(66, "Enabled", _state == ProvisioningState.Unprovisioned);
            // The button is enabled only while Unprovisioned, and the first step of
            // HandleProvisionButton leaves that state, which disables it again.
            builder.AddComponentParameter(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(_ => HandleProvisionButton())));
            builder.AddAttribute(68, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(69, "Provision")));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            InitializeEnvironmentsList();

            // An empty employee GUID means unprovisioned. Any other value goes straight to
            // Provisioned, which also raises OnProvisioningComplete.
            if (_appPrefsService.EmployeeGuid == Guid.Empty)
                await TransitionToState(ProvisioningState.Unprovisioned);
            else
                await TransitionToState(Provisioning.ProvisioningState.Provisioned);

            // The inputs start with these fixed values in every state, replacing the empty field
            // initializers.
            _setupCode = "XXXX-XXXX-XXXX";
            _employeePin = "0000";
        }

        private void InitializeEnvironmentsList()
        {
            var list = ((CloudSettings.Environments[])Enum.GetValues(typeof(CloudSettings.Environments)))
                        .Select(x => EnumExtensions.GetAttributeFirstOrDefault<CloudSettings.EnvironmentOptionAttribute, CloudSettings.Environments>(x))
                        .ToList();
            // Drops the enum values whose attribute lookup returned null, so an environment
            // without the attribute never appears in the dropdown.
            _environmentsList = list.Where(x => x != null).Cast<CloudSettings.EnvironmentOptionAttribute>().ToList();
        }

        /// <summary>
        /// Switches to Provisioning, copies the selected environment's settings into the
        /// preferences and then calls the service. Success moves to Provisioned; any exception
        /// returns to Unprovisioned and shows its message.
        /// </summary>
        private async Task HandleProvisionButton()
        {
            await TransitionToState(ProvisioningState.Provisioning);

            var selectedEnv = _selectedEnvironment.GetAttributeFirstOrDefault<CloudSettings.EnvironmentOptionAttribute, CloudSettings.Environments>();

            if (selectedEnv == null)
                throw new Exception("Unable to find selected environment");

            var appPrefsService = Container.GetService<IAppPrefsService>();
            appPrefsService.EnvironmentId = (int)_selectedEnvironment;
            appPrefsService.V3ApiUrl = selectedEnv.ApiV3Url;
            appPrefsService.V4ApiUrl = selectedEnv.ApiV4Url;
            appPrefsService.CloudServiceUrl = $"https://{selectedEnv.CloudServiceUrl}/share/connect.asmx";

            try
            {
                // If Provision throws, or if it returns a null result whose .Value then throws,
                // control lands in the catch.
                var guid = await _provisioningService.Provision(_setupCode, _employeePin);
                appPrefsService.CloudServiceCompanyId = guid.Value;
                await TransitionToState(ProvisioningState.Provisioned);
            }
            catch (Exception e)
            {
                await TransitionToState(ProvisioningState.Unprovisioned);
                // Assigned after the transition so that the exception text replaces its "Not
                // provisioned" message; the render that follows the click handler shows this text.
                _statusMessage = e.Message;
            }
        }

        /// <summary>
        /// Sets the state, then the status message and colour for it, and then requests a
        /// re-render. The Provisioning case changes only the colour and keeps the previous message.
        /// The Provisioned case awaits OnProvisioningComplete before re-rendering, so the parent's
        /// handler finishes first.
        /// </summary>
        private async Task TransitionToState(ProvisioningState state)
        {
            _state = state;

            switch(_state)
            {
                case ProvisioningState.Unprovisioned:
                    _statusMessage = "Not provisioned";
                    _statusColor = "red";
                    break;

                case ProvisioningState.Provisioning:
                    _statusColor = "orange";
                    break;

                case ProvisioningState.Provisioned:
                    _statusMessage = "Provisioned";
                    _statusColor = "green";

                    await OnProvisioningComplete.InvokeAsync(); 
                    break;
            }
            
            StateHasChanged();
        }
    }
}
