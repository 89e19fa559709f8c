/*
 * Builds a page for composing a field note about one employee, location, cost code or piece of
 * equipment, with up to five photo or voice attachments and a text note, and saves it through the
 * native data service. The render tree is built by hand, and every button is wired to a handler
 * that changes private state and re-renders. The entity starts from the employee's most recent
 * event, and the picker component can replace it. Photos come from the host camera or library,
 * voice notes from one shared AudioHelper. On save, a FieldNote is stored, the attachment files
 * are deleted, and the page navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;
using Fabric.Base;
using Fabric.Blazor.UI.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Fabric.Services;
using Fabric.Services.LoaderService;
using Fabric.Model.DataObjects;
using Fabric.ViewModels.Extensions;
using Fabric.ViewModels.Period;
using Fabric.ViewModels.Utils;
using static Fabric.Blazor.UI.Pages.FieldNotes.FieldNotes;

namespace Fabric.Blazor.UI.Pages.FieldNotes;

[Route("/fieldnotes/addfieldnote")]
public class AddFieldNote : ComponentBase
{
    [Inject] private ILoaderService LoaderService { get; set; } = default!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
    [Inject] private IAppPrefsService AppPrefsService { get; set; } = default!;
    [Inject] private INativeDataService NativeDataService { get; set; } = default!;
    [Inject] private IFileSystemService FileSystemService { get; set; } = default!;
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    [Inject] private ILocalizationService LocalizationService { get; set; } = default!;
    [CascadingParameter] protected IBlazorHostAccess HostAccess { get; set; } = default!;
    [CascadingParameter] TelerikNotification NotificationService { get; set; } = default!;

    /// <summary>
    /// Drives nothing in the render tree shown; the picker is opened through the captured
    /// _entityPicker reference instead.
    /// </summary>
    private bool IsEntityPickerWindowVisible;
    private string _entityName = string.Empty;
    private string _noteText = string.Empty;
    private string _photoPath = string.Empty;
    /// <summary>
    /// Guid.Empty (the default) means no entity is chosen yet, and UpdateSaveButtonStatus keeps
    /// Save disabled in that case.
    /// </summary>
    private Guid _entityGuid;
    private NoteEntityKind _kind;
    private bool _isPhotoDialogVisible;
    private bool _isAudioDialogVisible;
    /// <summary>
    /// Photo and audio attachments are kept in separate lists, but CanAddMoreAttachments counts
    /// them together against one limit.
    /// </summary>
    private List<MediaModel> _photoMedias = new List<MediaModel>();
    private List<MediaModel> _audioMedias = new List<MediaModel>();
    /// <summary>
    /// Created lazily by whichever recording or playback handler needs it first, then reused for
    /// all later recording and playback on this page.
    /// </summary>
    private AudioHelper? _audioHelper;
    /// <summary>
    /// Bound to the Save button's Enabled parameter and recomputed only by UpdateSaveButtonStatus.
    /// </summary>
    private bool _isSaveEnabled;
    /// <summary>
    /// Assigned by the component reference capture at the end of BuildRenderTree, so it is set only
    /// after the first render.
    /// </summary>
    private WhoWhatWherePicker _entityPicker = default!;
    /// <summary>
    /// True when at least one voice note is flagged as playing; the Count check skips the Any scan
    /// on an empty list.
    /// </summary>
    private bool _playingAudio => _audioMedias is { Count: > 0 } && _audioMedias.Any(x => x.IsPlaying is true);

    /// <summary>
    /// One attachment: MediaPath is the file on disk that is stored with the note and later
    /// deleted. MediaData holds a data URL thumbnail for photos only. IsPlaying is set only on
    /// voice notes.
    /// </summary>
    public class MediaModel
    {
        public Guid Id { get; set; }
        public string? Description { get; set; }
        public required string MediaPath { get; set; }
        public string? MediaData { get; set; }
        public bool IsPlaying { get; set; }
    }

    private class CustomEventArgs : EventArgs
    {
        public required MediaModel Model { get; set; }
    }

    /// <summary>
    /// Uses fixed sequence numbers so Blazor's diff can match elements between renders. Inside the
    /// photo and audio loops, every item reuses the same numbers, and each item's click lambdas
    /// capture that iteration's own item.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Add Field Note"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, OnClose));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "form-default form-background");

        // who/what/where
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "fn-header");
        builder.OpenElement(8, "div");
        builder.AddContent(9, L("Field Note for"));
        builder.AddContent(10, ":");
        builder.CloseElement();
        builder.OpenComponent<TelerikButton>(11);
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleEntityPickerButton));
        builder.AddComponentParameter(13, "ThemeColor", "primary");
        builder.AddComponentParameter(14, "FillMode", "solid");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, L("Who/What/Where").ToUpper())));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "entity-name");
        // Shows whatever name the last selection or OnInitialized resolved; it is empty when
        // nothing resolved.
        builder.AddContent(19, _entityName);
        builder.CloseElement();

        // photos
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "fn-header");
        builder.OpenElement(22, "div");
        builder.AddContent(23, L("Photos"));
        builder.AddContent(24, ":");
        builder.CloseElement();
        builder.OpenComponent<TelerikButton>(25);
        builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleAddPhotos));
        builder.AddComponentParameter(27, "ThemeColor", "primary");
        builder.AddComponentParameter(28, "FillMode", "solid");
        builder.AddAttribute(29, "ChildContent", (RenderFragment)(content => content.AddContent(30, L("Add Photos").ToUpper())));
        builder.CloseComponent();
        builder.CloseElement();

        // The thumbnail wrapper is rendered only when there is at least one photo, so an empty
        // list leaves no empty container.
        if (_photoMedias.Count > 0)
        {
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "photo-wrapper");
            foreach (var item in _photoMedias)
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "image-thumb-container");
                builder.OpenElement(35, "img");
                builder.AddAttribute(36, "class", "image-thumb");
                // Uses the base64 data URL built when the photo was added, not the file path.
                builder.AddAttribute(37, "src", item.MediaData);
                builder.CloseElement();
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "image-thumb-overlay");
                // Clicking the overlay deletes that photo by Id; HandleDeletePhoto looks it up
                // with First.
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleDeletePhoto(item.Id)));
                builder.OpenComponent<TelerikAvatar>(41);
                builder.AddComponentParameter(42, "Type", AvatarType.Icon);
                builder.AddComponentParameter(43, "ThemeColor", "dark");
                builder.AddAttribute(44, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<TelerikSvgIcon>(45);
                    content.AddComponentParameter(46, "Icon", SvgIcon.X);
                    content.AddComponentParameter(47, "Size", "lg");
                    content.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // voice notes
        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "fn-header");
        builder.OpenElement(50, "div");
        builder.AddContent(51, L("Voice Notes"));
        builder.AddContent(52, ":");
        builder.CloseElement();
        builder.OpenComponent<TelerikButton>(53);
        builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleStartRecording));
        builder.AddComponentParameter(55, "ThemeColor", "primary");
        builder.AddComponentParameter(56, "FillMode", "solid");
        builder.AddAttribute(57, "ChildContent", (RenderFragment)(content => content.AddContent(58, L("Add Voice Note").ToUpper())));
        builder.CloseComponent();
        builder.CloseElement();

        if (_audioMedias.Count > 0)
        {
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "audio-wrapper");
            // Each voice note has two overlays: one deletes it by Id, and the other toggles
            // playback of the item itself.
            foreach (var item in _audioMedias)
            {
                builder.OpenElement(61, "div");
                builder.AddAttribute(62, "class", "image-thumb-container");
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "center-in-parent");
                // While an item plays, its label changes from its "Play (N sec)" description to a
                // localized "Stop".
                builder.AddContent(65, item.IsPlaying ? L("Stop") : item.Description);
                builder.CloseElement();
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "image-thumb-overlay");
                builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleDeleteAudio(item.Id)));
                builder.OpenComponent<TelerikAvatar>(69);
                builder.AddComponentParameter(70, "Type", AvatarType.Icon);
                builder.AddComponentParameter(71, "ThemeColor", "dark");
                builder.AddAttribute(72, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<TelerikSvgIcon>(73);
                    content.AddComponentParameter(74, "Icon", SvgIcon.X);
                    content.AddComponentParameter(75, "Size", "lg");
                    content.CloseComponent();
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "class", "image-thumb-overlay image-thumb-2");
                builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandlePlayStopAudio(item)));
                builder.OpenComponent<TelerikSvgIcon>(79);
                builder.AddComponentParameter(80, "Icon", item.IsPlaying ? SvgIcon.Stop : SvgIcon.Play);
                builder.AddComponentParameter(81, "Size", "lg");
                builder.AddComponentParameter(82, "ThemeColor", "dark");
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // note
        builder.OpenElement(83, "div");
        builder.AddAttribute(84, "class", "fn-header note-header");
        builder.OpenElement(85, "label");
        builder.AddContent(86, L("Note"));
        builder.AddContent(87, ":");
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(88, "div");
        builder.AddAttribute(89, "class", "note-wrapper");
        builder.OpenComponent<TelerikTextArea>(90);
        builder.AddComponentParameter(91, "Value", _noteText);
        // Limits the note to 4000 characters in the text area; ValueChanged pushes each edit into
        // _noteText and re-evaluates Save.
        builder.AddComponentParameter(92, "MaxLength", (int?)4000);
        builder.AddComponentParameter(93, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleNoteTextChanged));
        builder.AddComponentParameter(94, "Class", "data-test-notes display-flex");
        builder.CloseComponent();
        builder.CloseElement();

        // buttons
        builder.OpenElement(95, "div");
        builder.AddAttribute(96, "class", "fn-header");
        builder.OpenComponent<TelerikButton>(97);
        builder.AddComponentParameter(98, "Class", "grow-button");
        builder.AddComponentParameter(99, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
        builder.AddComponentParameter(100, "ButtonType", ButtonType.Button);
        builder.AddComponentParameter(101, "ThemeColor", "base");
        builder.AddComponentParameter(102, "FillMode", "solid");
        builder.AddAttribute(103, "ChildContent", (RenderFragment)(content => content.AddContent(104, L("Cancel"))));
        builder.CloseComponent();
        builder.OpenComponent<TelerikButton>(105);
        builder.AddComponentParameter(106, "Class", "grow-button");
        builder.AddComponentParameter(107, "Enabled", _isSaveEnabled);
        builder.AddComponentParameter(108, "ButtonType", ButtonType.Submit);
        // Save only renders as enabled when an entity is set and the note has non-whitespace text.
        builder.AddComponentParameter(109, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSave));
        builder.AddComponentParameter(110, "ThemeColor", "primary");
        builder.AddComponentParameter(111, "FillMode", "solid");
        builder.AddAttribute(112, "ChildContent", (RenderFragment)(content => content.AddContent(113, L("Save"))));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();

        // photo source dialog
        builder.OpenComponent<TelerikDialog>(114);
        builder.AddComponentParameter(115, "Width", "320px");
        builder.AddComponentParameter(116, "ShowCloseButton", false);
        builder.AddComponentParameter(117, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(118, "FocusedElementSelector", ".none");
        builder.AddComponentParameter(119, "Visible", _isPhotoDialogVisible);
        // Writes the dialog's own visibility change back, so an overlay click actually closes it
        // on the next render.
        builder.AddComponentParameter(120, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isPhotoDialogVisible = value; }));
        builder.AddAttribute(121, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(122, "div");
            content.AddAttribute(123, "class", "dialog-wrapper");
            content.OpenComponent<TelerikButton>(124);
            content.AddComponentParameter(125, "Class", "dialog-button");
            content.AddComponentParameter(126, "ThemeColor", "primary");
            content.AddComponentParameter(127, "FillMode", "solid");
            content.AddComponentParameter(128, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleTakePhotoOption));
            content.AddAttribute(129, "ChildContent", (RenderFragment)(inner => inner.AddContent(130, L("Take Photo").ToUpper())));
            content.CloseComponent();
            content.OpenComponent<TelerikButton>(131);
            content.AddComponentParameter(132, "Class", "dialog-button");
            content.AddComponentParameter(133, "ThemeColor", "primary");
            content.AddComponentParameter(134, "FillMode", "solid");
            content.AddComponentParameter(135, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleChooseExistingOption));
            content.AddAttribute(136, "ChildContent", (RenderFragment)(inner => inner.AddContent(137, L("Choose Existing").ToUpper())));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();

        // recording dialog
        builder.OpenComponent<TelerikDialog>(138);
        builder.AddComponentParameter(139, "Visible", _isAudioDialogVisible);
        builder.AddComponentParameter(140, "Width", "320px");
        builder.AddComponentParameter(141, "ShowCloseButton", false);
        builder.AddComponentParameter(142, "CloseOnOverlayClick", true);
        builder.AddComponentParameter(143, "FocusedElementSelector", ".none");
        // Routed to AudioVisibleChangedHandler so that dismissing the recording dialog also stops
        // the recorder.
        builder.AddComponentParameter(144, "VisibleChanged", EventCallback.Factory.Create<bool>(this, AudioVisibleChangedHandler));
        builder.AddAttribute(145, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenElement(146, "div");
            content.AddAttribute(147, "class", "dialog-wrapper");
            content.OpenElement(148, "label");
            content.AddContent(149, L("Recording"));
            content.CloseElement();
            content.OpenComponent<TelerikButton>(150);
            content.AddComponentParameter(151, "Class", "dialog-button");
            content.AddComponentParameter(152, "ThemeColor", "primary");
            content.AddComponentParameter(153, "FillMode", "solid");
            content.AddComponentParameter(154, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleStopRecordingOption));
            content.AddAttribute(155, "ChildContent", (RenderFragment)(inner => inner.AddContent(156, L("Stop recording"))));
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenComponent<WhoWhatWherePicker>(157);
        // The picker reports a (Guid, kind) tuple, which is unpacked into HandleEntitySelected.
        builder.AddComponentParameter(158, "OnSelected", EventCallback.Factory.Create<(Guid, NoteEntityKind)>(this, args => HandleEntitySelected(args.Item1, args.Item2)));
        builder.AddComponentReferenceCapture(159, value => _entityPicker = (WhoWhatWherePicker)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Pre-selects a location from the employee's most recent event, but only when that event has
    /// both a location and a cost code and the cost code is neither the meal-break nor the
    /// clock-out constant. Otherwise the page opens with no entity chosen. Save still starts
    /// disabled here because the note text is empty.
    /// </summary>
    protected override void OnInitialized()
    {
        base.OnInitialized();

        var knownEvent = NativeDataService.GetMostRecentEventForEmployee(AppPrefsService.EmployeeGuid);

        if (knownEvent is not null && knownEvent.LocationGuid != Guid.Empty && knownEvent.CostCodeGuid != Guid.Empty
            && knownEvent.CostCodeGuid != Constants.MealBreakCostCodeGuid && knownEvent.CostCodeGuid != Constants.ClockOutCostCodeGuid)
        {
            _entityGuid = knownEvent.LocationGuid;
            _entityName = knownEvent.LocationName ?? string.Empty;
            _kind = NoteEntityKind.Location;
        }
    }

    /// <summary>
    /// Opens the picker through the reference captured during rendering; this depends on the first
    /// render having completed.
    /// </summary>
    private void HandleEntityPickerButton()
    {
        _entityPicker.Open();
    }

    /// <summary>
    /// async void, so an EventCallback cannot await it; the explicit StateHasChanged at the end is
    /// what shows the resolved name after the awaited employee fetch. The Guid is stored before the
    /// name lookup. A failed lookup leaves an empty name with the Guid still set, and an unknown
    /// kind clears the name but leaves _kind unchanged.
    /// </summary>
    private async void HandleEntitySelected(Guid entityGuid, NoteEntityKind kind)
    {
        LoaderService.Show();

        _entityGuid = entityGuid;

        switch (kind)
        {
            case NoteEntityKind.Employee:
                var employee = await NativeDataService.FetchEmployeeAsync(entityGuid);
                // Only the employee lookup is awaited; the other kinds are fetched synchronously.
                _entityName = employee is null ? string.Empty : employee.FormatName(AppPrefsService);
                _kind = NoteEntityKind.Employee;
                break;
            case NoteEntityKind.Location:
                var location = NativeDataService.FetchLocation(entityGuid);
                _entityName = location is null ? string.Empty : location.Name;
                _kind = NoteEntityKind.Location;
                break;
            case NoteEntityKind.CostCode:
                var costCode = NativeDataService.FetchCostCode(entityGuid);
                _entityName = costCode is null || costCode.Description is null ? string.Empty : costCode.Description;
                _kind = NoteEntityKind.CostCode;
                break;
            case NoteEntityKind.Equipment:
                var equipment = NativeDataService.FetchEquipment(entityGuid);
                _entityName = equipment is null || equipment.Name is null ? string.Empty : equipment.Name;
                _kind = NoteEntityKind.Equipment;
                break;
            default:
                _entityName = string.Empty;
                break;
        }
        // Re-checks Save, since picking an entity can complete the entity-plus-text requirement.
        UpdateSaveButtonStatus();

        LoaderService.Hide();
        StateHasChanged();
    }

    /// <summary>
    /// The limit is checked before the source dialog opens, so at five attachments the dialog never
    /// appears and a warning is shown instead.
    /// </summary>
    private void HandleAddPhotos()
    {
        if (CanAddMoreAttachments())
        {
            _isPhotoDialogVisible = true;
        }
    }

    /// <summary>
    /// First throws if no photo has this Id; the Id comes from the item's own click lambda, so it
    /// matches the rendered list.
    /// </summary>
    private void HandleDeletePhoto(Guid photoId)
    {
        _photoMedias.Remove(_photoMedias.First(x => x.Id == photoId));
        StateHasChanged();
    }

    /// <summary>
    /// Hides the source dialog before calling the host camera. A returned media path and a false
    /// permission result are handled independently, so a null media simply adds nothing.
    /// </summary>
    private async void HandleTakePhotoOption()
    {
        _isPhotoDialogVisible = false;

        var (result, media) = await HostAccess.PresentCameraCapture();

        if (media is not null)
        {
            StateHasChanged();
            // Passes 640 to ImageHelper.DownsizeImage and turns the returned bytes into a base64
            // data URL for the thumbnail; MediaPath keeps the original file path for saving and
            // deletion.
            var resizedBytes = ImageHelper.DownsizeImage(media, 640);
            _photoMedias.Add(new MediaModel
            {
                Id = Guid.NewGuid(),
                MediaData = $"data:image/png;base64,{Convert.ToBase64String(resizedBytes)}",
                MediaPath = media
            });
            StateHasChanged();
        }

        // A false result shows a five-second warning about camera permission.
        if (result is false)
            NotificationService?.Show(new NotificationModel
            {
                Text = L("App does not have permission to access the camera"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
    }

    /// <summary>
    /// Same flow as HandleTakePhotoOption, but the media comes from the host photo library and the
    /// warning names the photo collection.
    /// </summary>
    private async void HandleChooseExistingOption()
    {
        _isPhotoDialogVisible = false;

        var (result, media) = await HostAccess.PresentPhotoLibrary();

        if (media is not null)
        {
            StateHasChanged();
            var resizedBytes = ImageHelper.DownsizeImage(media, 640);
            _photoMedias.Add(new MediaModel
            {
                Id = Guid.NewGuid(),
                MediaData = $"data:image/png;base64,{Convert.ToBase64String(resizedBytes)}",
                MediaPath = media
            });
            StateHasChanged();
        }

        if (result is false)
            NotificationService?.Show(new NotificationModel
            {
                Text = L("App does not have permission to access the photo collection"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
    }

    /// <summary>
    /// Stops any playback before recording starts. The null-forgiving access is sound because
    /// IsPlaying is set only after HandlePlayStopAudio has created the helper. The recording dialog
    /// opens only if microphone permission is granted.
    /// </summary>
    private async void HandleStartRecording()
    {
        if (!CanAddMoreAttachments()) return;

        if (_playingAudio)
        {
            // Clears every item's playing flag rather than searching for the one that is playing.
            _audioMedias.ForEach(item =>
            {
                item.IsPlaying = false;
            });

            _audioHelper!.StopAudio();
        }

        if (await HostAccess.IsMicrophonePermissionGranted())
        {
            _isAudioDialogVisible = true;

            if (_audioHelper is null) _audioHelper = new AudioHelper();
            await _audioHelper.StartRecording();
            StateHasChanged();
        }
        else
            NotificationService?.Show(new NotificationModel
            {
                Text = L("App does not have permission to access the microphone"),
                ThemeColor = "warning",
                CloseAfter = 5000
            });
    }

    /// <summary>
    /// Closes the dialog, stops the recorder and adds the returned file as a voice note. The
    /// duration is truncated by the int cast, so 7.9 seconds shows as "Play (7 sec)".
    /// </summary>
    private async void HandleStopRecordingOption()
    {
        _isAudioDialogVisible = false;

        if (_audioHelper is null) _audioHelper = new AudioHelper();
        var audioPath = await _audioHelper.StopRecording();
        var duration = _audioHelper.GetDuration(audioPath);

        _audioMedias.Add(new MediaModel
        {
            Id = Guid.NewGuid(),
            MediaPath = audioPath!,
            Description = L("Play ({0} sec)", (int)duration)
        });

        StateHasChanged();
    }

    /// <summary>
    /// Runs on any visibility change of the recording dialog, such as an overlay click. It stops
    /// the recorder but adds no voice note, so a recording dismissed this way is not attached.
    /// </summary>
    private async void AudioVisibleChangedHandler(bool currVisible)
    {
        _isAudioDialogVisible = currVisible;

        if (_audioHelper is null) _audioHelper = new AudioHelper();
        await _audioHelper.StopRecording();

        StateHasChanged();
    }

    /// <summary>
    /// If anything is playing, the item being removed is marked stopped and helper playback is
    /// halted before removal. Both lookups use First and throw on an unknown Id.
    /// </summary>
    private void HandleDeleteAudio(Guid audioId)
    {
        if (_playingAudio)
        {
            _audioMedias.First(x => x.Id == audioId).IsPlaying = false;
            _audioHelper!.StopAudio();
        }

        _audioMedias.Remove(_audioMedias.First(x => x.Id == audioId));
        StateHasChanged();
        return;
    }

    /// <summary>
    /// Acts as a global toggle. If any voice note is playing, all playback stops whichever item was
    /// clicked. Otherwise the clicked item starts. For example, clicking B while A plays stops A,
    /// and a second click on B starts B.
    /// </summary>
    private void HandlePlayStopAudio(MediaModel audio)
    {
        if (_playingAudio)
        {
            _audioHelper?.StopAudio();

            _audioMedias.ForEach(item =>
            {
                item.IsPlaying = false;
            });
        }
        else
        {
            if (_audioHelper is null) _audioHelper = new AudioHelper();
            audio.IsPlaying = true;
            // The ended callback clears this item's flag, so the icon returns to Play when the
            // clip finishes on its own.
            _audioHelper.PlayAudio(audio.MediaPath, (sender, e) => HandlePlaybackEnded(sender, e, audio));
        }

        StateHasChanged();
    }

    /// <summary>
    /// Raised by the helper's playback-ended callback; re-renders so the Stop label and icon
    /// revert.
    /// </summary>
    private void HandlePlaybackEnded(object? sender, EventArgs e, MediaModel model)
    {
        model.IsPlaying = false;
        StateHasChanged();
    }

    /// <summary>
    /// Halts any playback before leaving, then goes back through the browser history via JS interop
    /// rather than through NavigationManager.
    /// </summary>
    private async void OnClose()
    {
        if (_playingAudio) _audioHelper!.StopAudio();

        await JSRuntime.InvokeVoidAsync("history.back");
    }

    /// <summary>
    /// Builds the FieldNote from the current state: the entity's Guid, name and kind (as an int)
    /// plus the file paths of every attachment. It stores the note, then deletes the attachment
    /// files and navigates back. The paths are captured into new lists before deletion.
    /// </summary>
    private void OnSave()
    {
        if (_playingAudio) _audioHelper!.StopAudio();

        // Logs only the photo and voice-note counts, not note text or paths.
        LogHost.Default.Info($"ADFN:OnSave:Medias:{_photoMedias.Count}:{_audioMedias.Count}");

        var fieldNote = new FieldNote
        {
            Id = Guid.NewGuid(),
            Note = _noteText,
            EntityName = _entityName,
            EntityId = _entityGuid,
            PhotoPaths = _photoMedias.Select(x => x.MediaPath).ToList(),
            RecordingPaths = _audioMedias.Select(x => x.MediaPath).ToList(),
            NoteKind = (int)_kind
        };

        NativeDataService.AddNewFieldNote(fieldNote);

        if (_photoMedias.Count > 0 || _audioMedias.Count > 0)
        {
            // Appends the audio items to the photo list so a single loop deletes every attachment
            // file; the page is closed right after, so the merged list is not rendered again.
            _photoMedias.AddRange(_audioMedias);

            foreach (var media in _photoMedias)
            {
                System.IO.File.Delete(media.MediaPath);
            }
        }

        OnClose();
    }

    /// <summary>
    /// Save requires both a non-empty entity Guid and note text that is not null, empty or
    /// whitespace. For example, a note of only spaces keeps Save disabled.
    /// </summary>
    private void UpdateSaveButtonStatus()
    {
        _isSaveEnabled = _entityGuid != default && !string.IsNullOrWhiteSpace(_noteText);
    }

    /// <summary>
    /// Called on each text-area change, so Save toggles as the user types.
    /// </summary>
    private void HandleNoteTextChanged(string value)
    {
        _noteText = value;
        UpdateSaveButtonStatus();
    }

    #region helpers
    /// <summary>
    /// Counts photos and voice notes together, so 3 photos and 1 voice note make 4, which allows
    /// one more. At 5 it shows a five-second warning and returns false.
    /// </summary>
    private bool CanAddMoreAttachments()
    {
        var count = _photoMedias.Count + _audioMedias.Count;

        if (count < 5) return true;

        NotificationService?.Show(new NotificationModel
        {
            Text = L("You have reached the 5 attachment limit"),
            ThemeColor = "warning",
            CloseAfter = 5000
        });

        return false;
    }
    #endregion

    /// <summary>
    /// Localizes the key and applies any format arguments, as in "Play ({0} sec)".
    /// </summary>
    private string L(string s, params object?[] args) => LocalizationService.Localize(s, args);
}
