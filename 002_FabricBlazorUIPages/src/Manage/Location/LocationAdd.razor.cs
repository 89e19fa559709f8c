/*
 * Backs a page for adding a location: the form model bound to the Telerik forms is copied into a
 * LocationDetail on valid submit, passed to the remote data provider's Create, and the browser
 * then goes back one history step. The loader is shown around the create call. Localization
 * helpers supply text and per-field validation messages to the markup.
 */
using System.ComponentModel.DataAnnotations;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Location;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;

namespace Fabric.Blazor.UI.Pages.Manage.Location;

public partial class LocationAdd : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] private ILoaderService LoaderService { get; set; } = null!;
    [Inject] private ILocationRemoteDataProvider _locationRemoteDataProvider { get; set; } = null!;
    [Inject] private INativeDataService _nativeDataService { get; set; } = null!;
    [Inject] private ILocalizationService LocalizationService { get; set; }
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    /// <summary>
    /// The one form model instance the forms bind to; readonly keeps the reference fixed while its
    /// properties change.
    /// </summary>
    private readonly AddLocationForm _locationFormModel = new();
    private TelerikForm locationFormRef { get; set; }
    private TelerikForm contactInfoFormRef { get; set; }

    private sealed class AddLocationForm
    {
        /// <summary>
        /// Name is the only field marked Required, so an empty name fails validation.
        /// </summary>
        [Required]
        public string Name { get; set; } = string.Empty;
        public string Number { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Comments { get; set; }
        public string ContactName { get; set; }= string.Empty;
        public string HomePhone { get; set; }
        public string MobilePhone { get; set; }
        public string Email { get; set; }
    }

    public async Task OnValidSubmit()
    {
        var locationDetail = FormToLocationDetail();
        // Hide and the navigation run only after Create completes; an exception from Create skips
        // both.
        LoaderService.Show();
        await _locationRemoteDataProvider.Create(locationDetail);
        LoaderService.Hide();
        await NavigateBack();
    }

    private LocationDetail FormToLocationDetail()
    {
        // Each form field maps to the property of the same name, except ContactName, which goes to
        // Contact; Status is true for every new location.
        return new LocationDetail
        {
            Name = _locationFormModel.Name,
            Number = _locationFormModel.Number,
            Address1 = _locationFormModel.Address1,
            Address2 = _locationFormModel.Address2,
            City = _locationFormModel.City,
            State = _locationFormModel.State,
            Zip = _locationFormModel.Zip,
            Comments = _locationFormModel.Comments,
            HomePhone = _locationFormModel.HomePhone,
            MobilePhone = _locationFormModel.MobilePhone,
            Email = _locationFormModel.Email,
            Contact = _locationFormModel.ContactName,
            Status = true
        };
    }


    public async Task NavigateBack()
    {
        // Going back through browser history means the target page depends on where the user came
        // from.
        await JSRuntime.InvokeVoidAsync("history.back");
    }

    /// <summary>
    /// Short helper for markup text; args are passed on to Localize.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    /// <summary>
    /// The localized validation messages of one form field, for use inline in the markup.
    /// </summary>
    private RenderFragment LocalizeTelerikValidationMessage<TValue>(System.Linq.Expressions.Expression<Func<TValue>> field) => builder =>
    {
        builder.OpenComponent<Fabric.Blazor.UI.Pages.Shared.LocalizeTelerikValidationMessage<TValue>>(0);
        builder.AddComponentParameter(1, "For", field);
        builder.CloseComponent();
    };
}
