/*
 * Renders a page for creating an equipment record: a Telerik form bound to a private form model, a
 * photo picker, and a dialog that chooses between camera and photo library. OnInitialized loads
 * locations and equipment types for the two dropdowns before the first render, and each input
 * writes back into the same AddEquipmentForm instance through ValueChanged callbacks. When
 * data-annotation validation passes, OnValidSubmit maps that model to an Equipment object and
 * sends it to the remote data provider while the loader is shown. It then steps back in browser
 * history. The photo handlers and the dialog share state only through the model's PhotoMedia and
 * IsPhotoDialogVisible properties.
 */
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.Data.Equipment;
using Fabric.Services.LoaderService;
using Microsoft.JSInterop;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Location = Fabric.Model.DataObjects.Location;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Fabric.Blazor.UI.Shared;
using Fabric.Base;

namespace Fabric.Blazor.UI.Pages.Manage.Equipment;

/// <summary>
/// Reached at a fixed add route with no route parameters, so each visit builds a new component with
/// an empty form model.
/// </summary>
[Route("/manage/equipment-details/add")]
public class EquipmentAdd : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Cascaded from an ancestor. The photo handlers call PresentCameraCapture and
    /// PresentPhotoLibrary on it, each returning a permission flag and a path that may be null.
    /// </summary>
    [CascadingParameter] public IBlazorHostAccess HostAccess { get; set; } = default!;
    /// <summary>
    /// Also cascaded. The handlers reach it through ?., so when no notification host is cascaded
    /// the warnings are skipped instead of throwing.
    /// </summary>
    [CascadingParameter] private TelerikNotification NotificationService { get; set; } = default!;

    #endregion

    #region Properties

    [Inject] private INativeDataService NativeDataService { get; set; } = default!;
    [Inject] private ILocalizationService LocalizationService { get; set; } = default!;
    /// <summary>
    /// Its Create call in OnValidSubmit is the only remote write this page makes.
    /// </summary>
    [Inject] private IEquipmentRemoteDataProvider _equipmentRemoteDataProvider { get; set; } = default!;
    [Inject] private ILoaderService LoaderService { get; set; } = default!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// A single readonly instance for the component's lifetime, so the form's Model reference never
    /// changes. The inputs, the photo thumbnail and the dialog all read and write through it.
    /// </summary>
    private readonly AddEquipmentForm _equipmentFormModel = new();

    /// <summary>
    /// Starts empty so the dropdown's Data is never null. It is replaced in OnInitialized.
    /// </summary>
    private List<Fabric.Model.DataObjects.Location> _locations = [];
    
    private List<EquipmentType> _equipmentTypes = [];
    
    /// <summary>
    /// Assigned by the reference capture on the form once it renders. It is null-forgiven and holds
    /// nothing before that.
    /// </summary>
    private TelerikForm _equipmentFormRef { get; set; } = default!;

    #endregion

    #region Rendering

    /// <summary>
    /// A hand-built render tree. Sequence numbers are fixed per source position so the diff can
    /// match frames across renders. The two photo branches use separate ranges (24 to 34 and 35 to
    /// 53), so switching from camera button to thumbnail is treated as replacing that content
    /// rather than patching it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A back-mode navigation bar whose close action runs NavigateBack, the same as the Cancel
        // button.
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Add Equipment"));
        builder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, NavigateBack));
        builder.AddComponentParameter(3, "Mode", NavigationBar.Modes.Back);
        builder.CloseComponent();

        // OnValidSubmit runs only after DataAnnotationsValidator finds the model valid. With Name
        // still empty, the Required rule fails and the handler is not called.
        builder.OpenComponent<TelerikForm>(5);
        builder.AddComponentParameter(6, "Model", _equipmentFormModel);
        builder.AddComponentParameter(7, "ButtonsLayout", (FormButtonsLayout?)FormButtonsLayout.End);
        builder.AddComponentParameter(8, "AutoComplete", "false");
        builder.AddComponentParameter(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(10, "FormValidation", (RenderFragment)(validation =>
        {
            validation.OpenComponent<DataAnnotationsValidator>(11);
            validation.CloseComponent();
        }));
        builder.AddAttribute(12, "FormItems", (RenderFragment)(items =>
        {
            items.OpenComponent<FormItem>(13);
            items.AddAttribute(14, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(15, "div");
                item.AddAttribute(16, "class", "standard-listview-item xlarge-line-height default-margin-top");
                item.OpenElement(18, "div");
                item.AddAttribute(19, "class", "container-list-labels full-width default-padding-bottom");
                item.OpenElement(21, "div");
                item.AddAttribute(22, "class", "photo-wrapper");
                // With no photo yet, shows a link-style camera button. Once PhotoMedia is set, it
                // shows the thumbnail with an overlay that clears it instead.
                if (_equipmentFormModel.PhotoMedia is null)
                {
                    item.OpenElement(24, "div");
                    item.AddAttribute(25, "class", "coiso image-thumb-container center-in-parent");
                    item.OpenComponent<TelerikButton>(27);
                    item.AddComponentParameter(28, "Class", "center-in-parent");
                    item.AddComponentParameter(29, "FillMode", "link");
                    // Opens the source dialog rather than a picker; the choice between camera and
                    // library is made in the dialog rendered after the form.
                    item.AddComponentParameter(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleTapPhoto));
                    item.AddAttribute(31, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<TelerikSvgIcon>(32);
                        content.AddComponentParameter(33, "Class", "center-in-parent");
                        content.AddComponentParameter(34, "Icon", (ISvgIcon)SvgIcon.Camera);
                        content.CloseComponent();
                    }));
                    item.CloseComponent();
                    item.CloseElement();
                }
                else
                {
                    item.OpenElement(35, "div");
                    item.AddAttribute(36, "class", "image-thumb-container");
                    item.OpenElement(38, "img");
                    item.AddAttribute(39, "class", "image-thumb");
                    // MediaData is the data URI built by the photo handlers, so the image is shown
                    // inline from memory.
                    item.AddAttribute(40, "src", _equipmentFormModel.PhotoMedia.MediaData);
                    item.CloseElement();
                    item.OpenElement(43, "div");
                    item.AddAttribute(44, "class", "image-thumb-overlay");
                    // A click anywhere on the overlay removes the photo. The discard lambda
                    // ignores the mouse arguments.
                    item.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleDeletePhoto()));
                    item.OpenComponent<TelerikAvatar>(47);
                    item.AddComponentParameter(48, "Type", AvatarType.Icon);
                    item.AddComponentParameter(49, "ThemeColor", "dark");
                    item.AddAttribute(50, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<TelerikSvgIcon>(51);
                        content.AddComponentParameter(52, "Icon", (ISvgIcon)SvgIcon.X);
                        content.AddComponentParameter(53, "Size", "lg");
                        content.CloseComponent();
                    }));
                    item.CloseComponent();
                    item.CloseElement();
                    item.CloseElement();
                }
                item.CloseElement();
                item.CloseElement();
                item.CloseElement();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(55);
            items.AddAttribute(56, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(57, "div");
                item.OpenElement(59, "span");
                item.AddContent(61, L("Name"));
                item.CloseElement();
                item.AddMarkupContent(62, "<span class=\"required-color\"> *</span>");
                item.CloseElement();
                // Value, ValueChanged and ValueExpression together form the two-way binding.
                // ValueChanged writes the typed text into the model, and ValueExpression names the
                // model property so validation can attach messages to it.
                item.OpenComponent<TelerikTextBox>(64);
                // MaxLength caps what the box accepts: 100 here, 50 for ID, 100 for Additional ID,
                // 150 for Description and 4000 for Comments.
                item.AddComponentParameter(65, "MaxLength", (int?)100);
                item.AddComponentParameter(66, "Value", _equipmentFormModel.Name);
                item.AddComponentParameter(67, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _equipmentFormModel.Name = value));
                item.AddComponentParameter(68, "ValueExpression", (Expression<Func<string>>)(() => _equipmentFormModel.Name));
                item.CloseComponent();
                // Given the same Name expression, so the Required failure for Name appears under
                // this box.
                item.OpenComponent<LocalizeTelerikValidationMessage<string>>(70);
                item.AddComponentParameter(71, "For", (Expression<Func<string>>)(() => _equipmentFormModel.Name));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(73);
            items.AddAttribute(74, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(75, "div");
                item.OpenElement(77, "span");
                item.AddContent(79, L("ID"));
                item.CloseElement();
                item.CloseElement();
                item.OpenComponent<TelerikTextBox>(81);
                item.AddComponentParameter(82, "MaxLength", (int?)50);
                item.AddComponentParameter(83, "Value", _equipmentFormModel.Number);
                item.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _equipmentFormModel.Number = value));
                // The remaining text fields are nullable, so their expressions are typed string?.
                // The form model puts no validation attributes on them.
                item.AddComponentParameter(85, "ValueExpression", (Expression<Func<string?>>)(() => _equipmentFormModel.Number));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(87);
            items.AddAttribute(88, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(89, "div");
                item.OpenElement(91, "span");
                item.AddContent(93, L("Additional ID"));
                item.CloseElement();
                item.CloseElement();
                item.OpenComponent<TelerikTextBox>(95);
                item.AddComponentParameter(96, "MaxLength", (int?)100);
                item.AddComponentParameter(97, "Value", _equipmentFormModel.AdditionalId);
                item.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _equipmentFormModel.AdditionalId = value));
                item.AddComponentParameter(99, "ValueExpression", (Expression<Func<string?>>)(() => _equipmentFormModel.AdditionalId));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(101);
            items.AddAttribute(102, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(103, "div");
                item.OpenElement(105, "span");
                item.AddContent(107, L("Rate"));
                item.CloseElement();
                item.CloseElement();
                // A nullable float, so the rate may stay empty. The n2 format shows two decimals;
                // for example, 12.5 is displayed as 12.50.
                item.OpenComponent<TelerikNumericTextBox<float?>>(109);
                item.AddComponentParameter(110, "Class", "numeric");
                item.AddComponentParameter(111, "Format", "n2");
                item.AddComponentParameter(112, "Value", _equipmentFormModel.Rate);
                item.AddComponentParameter(113, "ValueChanged", EventCallback.Factory.Create<float?>(this, value => _equipmentFormModel.Rate = value));
                item.AddComponentParameter(114, "ValueExpression", (Expression<Func<float?>>)(() => _equipmentFormModel.Rate));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(116);
            items.AddAttribute(117, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(118, "div");
                item.OpenElement(120, "span");
                item.AddContent(122, L("Description"));
                item.CloseElement();
                item.CloseElement();
                item.OpenComponent<TelerikTextBox>(124);
                item.AddComponentParameter(125, "MaxLength", (int?)150);
                item.AddComponentParameter(126, "Value", _equipmentFormModel.Description);
                item.AddComponentParameter(127, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _equipmentFormModel.Description = value));
                item.AddComponentParameter(128, "ValueExpression", (Expression<Func<string?>>)(() => _equipmentFormModel.Description));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(130);
            items.AddAttribute(131, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(132, "div");
                item.OpenElement(134, "span");
                item.AddContent(136, L("Location"));
                item.CloseElement();
                item.CloseElement();
                // Options come from _locations. The Id of the chosen Location is stored as a
                // nullable Guid, which stays null until the user picks one.
                item.OpenComponent<TelerikDropDownList<Fabric.Model.DataObjects.Location, Guid?>>(138);
                item.AddComponentParameter(139, "Data", _locations);
                item.AddComponentParameter(140, "TextField", "Name");
                item.AddComponentParameter(141, "ValueField", "Id");
                item.AddComponentParameter(142, "Value", _equipmentFormModel.LocationGuid);
                item.AddComponentParameter(143, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => _equipmentFormModel.LocationGuid = value));
                item.AddComponentParameter(144, "ValueExpression", (Expression<Func<Guid?>>)(() => _equipmentFormModel.LocationGuid));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(146);
            items.AddAttribute(147, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(148, "div");
                item.OpenElement(150, "span");
                item.AddContent(152, L("Type"));
                item.CloseElement();
                item.CloseElement();
                // Same pattern for equipment types: the list supplies Name as text and Id as the
                // stored value.
                item.OpenComponent<TelerikDropDownList<EquipmentType, Guid?>>(154);
                item.AddComponentParameter(155, "Data", _equipmentTypes);
                item.AddComponentParameter(156, "TextField", "Name");
                item.AddComponentParameter(157, "ValueField", "Id");
                item.AddComponentParameter(158, "Value", _equipmentFormModel.EquipmentTypeId);
                item.AddComponentParameter(159, "ValueChanged", EventCallback.Factory.Create<Guid?>(this, value => _equipmentFormModel.EquipmentTypeId = value));
                item.AddComponentParameter(160, "ValueExpression", (Expression<Func<Guid?>>)(() => _equipmentFormModel.EquipmentTypeId));
                item.CloseComponent();
            }));
            items.CloseComponent();

            items.OpenComponent<FormItem>(162);
            items.AddAttribute(163, "Template", (RenderFragment)(item =>
            {
                item.OpenElement(164, "div");
                item.OpenElement(166, "span");
                item.AddContent(168, L("Comments"));
                item.CloseElement();
                item.CloseElement();
                item.OpenComponent<TelerikTextArea>(170);
                item.AddComponentParameter(171, "MaxLength", (int?)4000);
                item.AddComponentParameter(172, "Value", _equipmentFormModel.Comments);
                item.AddComponentParameter(173, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _equipmentFormModel.Comments = value));
                item.AddComponentParameter(174, "ValueExpression", (Expression<Func<string?>>)(() => _equipmentFormModel.Comments));
                item.CloseComponent();
            }));
            items.CloseComponent();

            // A template-only item with no bound field, used to draw a separator below the inputs.
            items.OpenComponent<FormItem>(176);
            items.AddAttribute(177, "Template", (RenderFragment)(item =>
            {
                item.AddMarkupContent(178, "<div class=\"panelbar-separator\"></div>");
            }));
            items.CloseComponent();
        }));
        // Cancel sets ButtonType.Button, so it navigates back without submitting. Submit sets no
        // click handler and no ButtonType, and reaches OnValidSubmit through the form's
        // submission.
        builder.AddAttribute(179, "FormButtons", (RenderFragment)(buttons =>
        {
            buttons.OpenElement(180, "div");
            buttons.AddAttribute(181, "class", "buttons-container");
            buttons.OpenComponent<TelerikButton>(183);
            buttons.AddComponentParameter(184, "Class", "grow-button");
            buttons.AddComponentParameter(185, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateBack));
            buttons.AddComponentParameter(186, "ButtonType", ButtonType.Button);
            buttons.AddComponentParameter(187, "ThemeColor", "base");
            buttons.AddComponentParameter(188, "FillMode", "solid");
            buttons.AddAttribute(189, "ChildContent", (RenderFragment)(content => content.AddContent(190, L("Cancel"))));
            buttons.CloseComponent();
            buttons.OpenComponent<TelerikButton>(192);
            buttons.AddComponentParameter(193, "Class", "grow-button");
            buttons.AddComponentParameter(194, "ThemeColor", "primary");
            buttons.AddComponentParameter(195, "FillMode", "solid");
            buttons.AddAttribute(196, "ChildContent", (RenderFragment)(content => content.AddContent(197, L("Submit"))));
            buttons.CloseComponent();
            buttons.CloseElement();
        }));
        // Keeps the rendered TelerikForm instance in _equipmentFormRef.
        builder.AddComponentReferenceCapture(198, form => _equipmentFormRef = (TelerikForm)form);
        builder.CloseComponent();

        // The photo source dialog is shown while IsPhotoDialogVisible is true. An overlay click
        // closes it through VisibleChanged, which writes false back to the model.
        builder.OpenComponent<TelerikDialog>(200);
        builder.AddComponentParameter(201, "Width", "320px");
        builder.AddComponentParameter(202, "ShowCloseButton", false);
        builder.AddComponentParameter(203, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(204, "FocusedElementSelector", ".none");
        builder.AddComponentParameter(205, "Visible", _equipmentFormModel.IsPhotoDialogVisible);
        builder.AddComponentParameter(206, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => _equipmentFormModel.IsPhotoDialogVisible = value));
        builder.AddAttribute(207, "DialogContent", (RenderFragment)(dialog =>
        {
            dialog.OpenElement(208, "div");
            dialog.AddAttribute(209, "class", "dialog-photo");
            dialog.OpenComponent<TelerikButton>(211);
            dialog.AddComponentParameter(212, "Class", "dialog-button");
            dialog.AddComponentParameter(213, "ThemeColor", "primary");
            dialog.AddComponentParameter(214, "FillMode", "solid");
            dialog.AddComponentParameter(215, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTakePhotoOption()));
            // Upper-casing happens after localization, so each language's own text is shown in
            // capitals.
            dialog.AddAttribute(216, "ChildContent", (RenderFragment)(content => content.AddContent(217, L("Take Photo").ToUpper())));
            dialog.CloseComponent();
            dialog.OpenComponent<TelerikButton>(219);
            dialog.AddComponentParameter(220, "Class", "dialog-button");
            dialog.AddComponentParameter(221, "ThemeColor", "primary");
            dialog.AddComponentParameter(222, "FillMode", "solid");
            dialog.AddComponentParameter(223, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleChooseExistingOption()));
            dialog.AddAttribute(224, "ChildContent", (RenderFragment)(content => content.AddContent(225, L("Choose Existing").ToUpper())));
            dialog.CloseComponent();
            dialog.CloseElement();
        }));
        builder.CloseComponent();
    }

    #endregion

    #region Lifecycle Methods

    /// <summary>
    /// Synchronous loads run before the first render, so both dropdowns have data when first drawn.
    /// ToList turns the locations into the List the field needs; equipment types are assigned as
    /// returned.
    /// </summary>
    protected override void OnInitialized()
    {
        _locations = NativeDataService.FetchAllLocations().ToList();
        _equipmentTypes = NativeDataService.FetchAllEquipmentTypes();
    }

    #endregion

    #region Event Binding Methods

    /// <summary>
    /// Called only for a valid model. The loader is shown around the awaited Create call, and
    /// navigation back waits until Create has completed.
    /// </summary>
    public async Task OnValidSubmit()
    {
        var equipment = FormToEquipmentDetail();
        LoaderService.Show();
        await _equipmentRemoteDataProvider.Create(equipment);
        LoaderService.Hide();

        await NavigateBack();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Copies the form values into a new Equipment marked active. Some names differ: AdditionalId
    /// goes to AlternatedId and Comments goes to Notes. The two Guid? values become strings, and a
    /// Guid? with no value turns into an empty string, not null.
    /// </summary>
    private Model.DataObjects.Equipment FormToEquipmentDetail()
    {
        Model.DataObjects.Equipment equipment = new()
        {
            Name = _equipmentFormModel.Name,
            Number = _equipmentFormModel.Number,
            AlternatedId = _equipmentFormModel.AdditionalId,
            Rate = _equipmentFormModel.Rate,
            Description = _equipmentFormModel.Description,
            LocationId = _equipmentFormModel.LocationGuid.ToString(),
            EquipmentTypeId = _equipmentFormModel.EquipmentTypeId.ToString(),
            Notes = _equipmentFormModel.Comments,
            IsActive = true
        };

        return equipment;
    }

    /// <summary>
    /// Shorthand for LocalizationService.Localize, used for the page's visible labels. Any extra
    /// args are passed through for formatted strings.
    /// </summary>
    private string L(string s, params object[] args)
    {
        return LocalizationService.Localize(s, args);
    }
    
    /// <summary>
    /// Goes back through the browser history via JS interop rather than a fixed route, so it
    /// returns to whichever page led here. The navigation bar, Cancel and a successful submit all
    /// use it.
    /// </summary>
    public async Task NavigateBack()
    {
        await JSRuntime.InvokeVoidAsync("history.back");
    }
    
    /// <summary>
    /// Only raises the dialog flag. The event callback re-renders the component after it returns,
    /// so no explicit StateHasChanged is needed here.
    /// </summary>
    private void HandleTapPhoto()
    {
        _equipmentFormModel.IsPhotoDialogVisible = true;
    }

    /// <summary>
    /// Runs as async void from the dialog button. The flag is cleared first, and the callback ends
    /// at the first await, so Blazor's automatic re-render closes the dialog while the camera is
    /// presented. Code after the await runs outside that callback, which is why it calls
    /// StateHasChanged itself.
    /// </summary>
    private async void HandleTakePhotoOption()
    {
        _equipmentFormModel.IsPhotoDialogVisible = false;
        var (hasPermission, originalMediaPath) = await HostAccess.PresentCameraCapture();

        // Only a non-null path replaces PhotoMedia. Otherwise any existing photo stays as it was.
        if (originalMediaPath is not null)
        {
            // Re-renders once before the downsizing work runs.
            StateHasChanged();
            // Downsizes from the original file, with 640 as the size argument. The returned bytes
            // are stored as a base64 PNG data URI for the thumbnail, while MediaPath keeps the
            // original path.
            var resizedPhoto = ImageHelper.DownsizeImage(originalMediaPath, 640);
            _equipmentFormModel.PhotoMedia = new MediaModel()
            {
                MediaData = $"data:image/png;base64,{Convert.ToBase64String(resizedPhoto)}",
                MediaPath = originalMediaPath
            };
            StateHasChanged();
        }

        // Checked independently of the path, so the warning appears whenever permission is
        // reported missing, whether or not a path came back. It closes itself after 5000 ms.
        if (!hasPermission)
        {
            NotificationService?.Show(new NotificationModel
            {
                Text = L("App does not have permission to access the camera"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
        }
    }
    
    /// <summary>
    /// Same flow as the camera handler, but it opens the photo library and warns through
    /// ShowWarning with a library-specific message.
    /// </summary>
    private async void HandleChooseExistingOption()
    {
        _equipmentFormModel.IsPhotoDialogVisible = false;
        var (hasPermission, originalMediaPath) = await HostAccess.PresentPhotoLibrary();

        if (originalMediaPath is not null)
        {
            StateHasChanged();
            var resizedPhoto = ImageHelper.DownsizeImage(originalMediaPath, 640);
            _equipmentFormModel.PhotoMedia = new MediaModel()
            {
                MediaData = $"data:image/png;base64,{Convert.ToBase64String(resizedPhoto)}",
                MediaPath = originalMediaPath
            };
            StateHasChanged();
        }

        if (!hasPermission)
        {
            NotificationService?.ShowWarning(L("App does not have permission to access the photo collection"));
        }
    }
    
    /// <summary>
    /// Clearing PhotoMedia switches the photo item back to the camera button on this re-render.
    /// </summary>
    private void HandleDeletePhoto()
    {
        _equipmentFormModel.PhotoMedia = null;
        StateHasChanged();
    }

    #endregion
    
    #region Private Classes

    /// <summary>
    /// Form-only state: the values bound by the inputs plus UI flags for the photo and dialog. Name
    /// starts as an empty string, which Required rejects by default, so the form cannot submit
    /// until a name is typed.
    /// </summary>
    private sealed class AddEquipmentForm
    {
        [Required]
        public string Name { get; set; } = string.Empty;

        public string? Number { get; set; }

        public string? AdditionalId { get; set; }

        public float? Rate { get; set; }

        public string? Description { get; set; }

        public Guid? LocationGuid { get; set; }

        public Guid? EquipmentTypeId { get; set; }

        public string? EquipmentTypeName { get; set; }

        public string? Comments { get; set; }
        
        public MediaModel? PhotoMedia { get; set; }
        
        public bool IsPhotoDialogVisible { get; set; }
    }
    
    /// <summary>
    /// Holds a picked photo. MediaPath is the original file path and must be set when the object is
    /// created; MediaData is the data URI shown as the thumbnail.
    /// </summary>
    private sealed class MediaModel
    {
        public required string MediaPath { get; set; }
        public string? MediaData { get; set; }
    }
    
    #endregion
}
