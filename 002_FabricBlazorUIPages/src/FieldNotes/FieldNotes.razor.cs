/*
 * Shows the user's field notes as an expandable list. The notes are loaded once at initialization
 * from the native data service and turned into view models: photos become data URLs, and each
 * recording gets a label with its duration. BuildRenderTree draws a navigation bar, an add button
 * that navigates to the add page, an empty-state message, a panel bar whose templates call
 * RenderNoteHeader and RenderNoteContent for each note, and a modal image viewer. Tapping a
 * thumbnail sets the shared viewer fields. Tapping a recording starts or stops playback through
 * one lazily created AudioHelper, and the IsPlaying flags drive the icons and labels.
 */
using Fabric.Base;
using Fabric.Blazor.UI.Pages.SiteHub;
using Fabric.Blazor.UI.Shared;
using Fabric.Model.DataObjects;
using Fabric.Services;
using Fabric.Services.LoaderService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.SvgIcons;

namespace Fabric.Blazor.UI.Pages.FieldNotes;

[Route("/fieldnotes")]
public class FieldNotes : ComponentBase
{
    #region Globals

    [CascadingParameter]
    protected IBlazorHostAccess HostAccess { get; set; }

    [Inject] private ILoaderService LoaderService { get; set; }
    [Inject] private IDeviceInfoService DeviceInfoService { get; set; }

    [Inject] private INativeDataService NativeDataService { get; set; }

    [Inject] NavigationManager NavigationManager { get; set; }

    [Inject] ILocalizationService LocalizationService { get; set; }

    /// <summary>
    /// True when any recording in any note is flagged as playing. It is recomputed on every read by
    /// scanning all notes, so it always reflects the flags set by HandleStartStopAudio and
    /// HandlePlaybackEnded.
    /// </summary>
    bool _isPlayingAudio => _notesList.Any(x => x.RecordingModels.Any(y => y.IsPlaying));

    /// <summary>
    /// Filled only by FetchDataAsync, which appends to it. The panel bar binds to this same
    /// instance, and the empty-state check reads its count.
    /// </summary>
    List<FieldNoteModel> _notesList = new List<FieldNoteModel>();

    private const string _addFieldNotesUrl = "/fieldnotes/addfieldnote";
    /// <summary>
    /// Added as a bare attribute to every element this component renders itself, and also embedded
    /// in the unsent icon markup.
    /// </summary>
    private const string _scopeAttribute = "b-0opctqomz2";
    /// <summary>
    /// Image handed to the viewer window: the data URL of the last tapped thumbnail, set together
    /// with the visibility flag in HandleTapPhoto.
    /// </summary>
    private string _imageViewerImage = string.Empty;

    /// <summary>
    /// Created on first need by either GetRecordingDescription or HandleStartStopAudio and then
    /// reused, so duration reads and playback share one instance.
    /// </summary>
    private AudioHelper _audioHelper;
    private bool _isImageViewerWindowVisible;

    /// <summary>
    /// Captured during render and null until the panel bar has rendered once, which is why
    /// FetchDataAsync calls it with a null-conditional.
    /// </summary>
    private TelerikPanelBar PanelBarRef;

    /// <summary>
    /// Raw SVG markup that AddMarkupContent inserts unescaped into the unsent chip.
    /// </summary>
    private const string _unsentIconMarkup =
        "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"20\" height=\"20\" viewBox=\"0 0 24 24\" style=\"vertical-align: middle;\" b-0opctqomz2><rect width=\"24\" height=\"24\" fill=\"none\" b-0opctqomz2></rect>\n                                            <path fill=\"white\" d=\"M8.14 10.96c-.09.33-.14.68-.14 1.04c0 1.1.45 2.1 1.17 2.83l-1.42 1.42A6.018 6.018 0 0 1 6 12c0-.93.21-1.8.58-2.59L5.11 7.94A7.897 7.897 0 0 0 4 12c0 2.21.9 4.21 2.35 5.65l-1.42 1.42A9.969 9.969 0 0 1 2 12c0-2.04.61-3.93 1.66-5.51L1.39 4.22L2.8 2.81l18.380 18.38l-1.41 1.41zm9.28 3.63c.37-.79.58-1.66.58-2.59c0-1.66-.67-3.16-1.760-4.24l-1.42 1.42a3.951 3.951 0 0 1 1.04 3.86zM20 12c0 1.48-.4 2.87-1.11 4.06l1.45 1.45A9.91 9.91 0 0 0 22 12c0-2.76-1.12-5.26-2.93-7.07l-1.42 1.42A7.94 7.94 0 0 1 20 12\" b-0opctqomz2></path></svg>";

    #endregion

    [CascadingParameter] private TelerikNotification NotificationService { get; set; }

    /// <summary>
    /// Sequence numbers are fixed per source position, and each nested RenderFragment lambda gets
    /// its own builder, so its numbering restarts at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<NavigationBar>(0);
        builder.AddComponentParameter(1, "Title", L("Field Notes"));
        builder.AddComponentParameter(2, "Mode", NavigationBar.Modes.Close);
        // HostAccess is a cascading parameter, so if no ancestor supplies it the close action does
        // nothing.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, () => HostAccess?.Dismiss()));
        builder.CloseComponent();

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "form-default form-background");
        builder.AddAttribute(6, _scopeAttribute);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "content-container");
        builder.AddAttribute(9, _scopeAttribute);

        builder.OpenComponent<TelerikButton>(10);
        builder.AddComponentParameter(11, "Class", "full-width");
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo(_addFieldNotesUrl)));
        builder.AddComponentParameter(13, "ThemeColor", "primary");
        builder.AddComponentParameter(14, "FillMode", "solid");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(buttonBuilder =>
            buttonBuilder.AddContent(0, L("Add Field Note").ToUpper())));
        builder.CloseComponent();

        // The message sits inside the content container below the add button; the panel bar is
        // still rendered, just with no items.
        if (_notesList.Count == 0)
        {
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "center-horizontally-in-parent");
            builder.AddAttribute(18, _scopeAttribute);
            builder.AddContent(19, L("No Field Notes to display"));
            builder.AddContent(20, ".");
            builder.CloseElement();
        }

        builder.CloseElement();

        builder.OpenComponent<TelerikPanelBar>(21);
        // A list of FieldNoteModel converts to IEnumerable<object> by covariance, and each item
        // becomes the context object passed to both templates.
        builder.AddComponentParameter(22, "Data", (IEnumerable<object>)_notesList);
        builder.AddComponentParameter(23, "Class", "border-bottom-small");
        builder.AddAttribute(24, "PanelBarBindings", (RenderFragment)(bindingsBuilder =>
        {
            bindingsBuilder.OpenComponent<PanelBarBinding>(0);
            // The header template casts to FieldNote and the content template to FieldNoteModel;
            // both casts succeed because every bound item is a FieldNoteModel, which derives from
            // FieldNote.
            bindingsBuilder.AddAttribute(1, "HeaderTemplate", (RenderFragment<object>)(context => headerBuilder => RenderNoteHeader(headerBuilder, context as FieldNote)));
            bindingsBuilder.AddAttribute(2, "ContentTemplate", (RenderFragment<object>)(context => contentBuilder => RenderNoteContent(contentBuilder, context as FieldNoteModel)));
            bindingsBuilder.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(25, value => PanelBarRef = (TelerikPanelBar)value);
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenComponent<TelerikWindow>(26);
        builder.AddComponentParameter(27, "Class", "no-padding-window standard-background-color");
        builder.AddComponentParameter(28, "Modal", true);
        builder.AddComponentParameter(29, "Width", "60%");
        builder.AddComponentParameter(30, "Height", "80%");
        // On tablets the window opens at 60% by 80% and offers a Maximize action; elsewhere it
        // opens maximized and the actions fragment below renders nothing.
        builder.AddComponentParameter(31, "State", DeviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
        builder.AddComponentParameter(32, "Visible", _isImageViewerWindowVisible);
        // Keeps the field in sync when the window closes itself, so the next render does not
        // reopen it.
        builder.AddComponentParameter(33, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { _isImageViewerWindowVisible = value; }));
        builder.AddAttribute(34, "WindowActions", (RenderFragment)(actionsBuilder =>
        {
            if (DeviceInfoService.IsTablet)
            {
                actionsBuilder.OpenComponent<WindowAction>(0);
                actionsBuilder.AddComponentParameter(1, "Name", "Maximize");
                actionsBuilder.CloseComponent();
            }
        }));
        builder.AddAttribute(35, "WindowContent", (RenderFragment)(windowBuilder =>
        {
            windowBuilder.OpenComponent<SiteHubImageViewer>(0);
            windowBuilder.AddComponentParameter(1, "Image", _imageViewerImage);
            // The viewer's own close button hides the window by clearing the same flag.
            windowBuilder.AddComponentParameter(2, "OnClose", EventCallback.Factory.Create(this, () => { _isImageViewerWindowVisible = false; }));
            windowBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderNoteHeader(RenderTreeBuilder builder, FieldNote note)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "panel-header-container");
        builder.AddAttribute(2, _scopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "header");
        builder.AddAttribute(5, _scopeAttribute);
        builder.AddContent(6, note.Note);
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "sub-header");
        builder.AddAttribute(9, _scopeAttribute);
        builder.AddContent(10, note.EntityName);
        builder.CloseElement();

        // Formats with the current culture: a note made at 14:05 today shows 2:05 PM followed by
        // the localized Today, while an older note gets the localized on plus its month, day and
        // year.
        var created = note.CreatedDateTime.ToString("h:mm tt ")
            + (note.CreatedDateTime.Date == DateTime.Today
                ? L("Today")
                : L("on") + " " + note.CreatedDateTime.Date.ToString("MMM d, yyyy"));

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "sub-header");
        builder.AddAttribute(13, _scopeAttribute);
        builder.AddContent(14, created);
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "chip-wrapper");
        builder.AddAttribute(17, _scopeAttribute);

        // The chips are independent: an unsent marker, a photo count and a recording count, each
        // rendered only when its own condition holds.
        if (note.Unsent)
        {
            builder.OpenComponent<TelerikChip>(18);
            builder.AddComponentParameter(19, "Class", "chip-red-white");
            builder.AddAttribute(20, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                chipBuilder.OpenComponent<TelerikSvgIcon>(0);
                chipBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(iconBuilder => iconBuilder.AddMarkupContent(0, _unsentIconMarkup)));
                chipBuilder.CloseComponent();
                chipBuilder.AddMarkupContent(2, " ");
                chipBuilder.AddContent(3, L("Unsent"));
            }));
            builder.CloseComponent();
        }

        if (note.PhotosBase64.Count > 0)
        {
            builder.OpenComponent<TelerikChip>(21);
            builder.AddComponentParameter(22, "Class", "chip-gray-black");
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                chipBuilder.OpenComponent<TelerikSvgIcon>(0);
                chipBuilder.AddComponentParameter(1, "Icon", (ISvgIcon)SvgIcon.Image);
                chipBuilder.CloseComponent();
                chipBuilder.AddMarkupContent(2, " ");
                chipBuilder.AddContent(3, note.PhotosBase64.Count);
            }));
            builder.CloseComponent();
        }

        if (note.RecordingsBase64.Count > 0)
        {
            builder.OpenComponent<TelerikChip>(24);
            builder.AddComponentParameter(25, "Class", "chip-gray-black");
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(chipBuilder =>
            {
                chipBuilder.OpenComponent<TelerikSvgIcon>(0);
                chipBuilder.AddComponentParameter(1, "Icon", (ISvgIcon)SvgIcon.VolumeUp);
                chipBuilder.CloseComponent();
                chipBuilder.AddMarkupContent(2, " ");
                chipBuilder.AddContent(3, note.RecordingsBase64.Count);
            }));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderNoteContent(RenderTreeBuilder builder, FieldNoteModel note)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "panel-content-container");
        builder.AddAttribute(2, _scopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "content-entity-wrapper");
        builder.AddAttribute(5, _scopeAttribute);

        builder.OpenElement(6, "p");
        builder.AddAttribute(7, "class", "content-title-bold");
        builder.AddAttribute(8, _scopeAttribute);
        builder.AddContent(9, note.EntityName);
        builder.CloseElement();

        builder.OpenElement(10, "p");
        builder.AddAttribute(11, "class", "content-entity-note");
        builder.AddAttribute(12, _scopeAttribute);
        builder.AddContent(13, note.Note);
        builder.CloseElement();

        // The thumbnails use the data URLs built in FetchDataAsync. Each click handler captures
        // its own loop variable, so a tap opens that exact photo.
        if (note.PhotosBase64.Count > 0)
        {
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "content-title-bold");
            builder.AddAttribute(16, _scopeAttribute);
            builder.AddContent(17, L("Photos"));
            builder.CloseElement();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "media-grid");
            builder.AddAttribute(20, _scopeAttribute);

            foreach (var photo in note.PhotosBase64)
            {
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "image-thumb-container");
                builder.AddAttribute(23, _scopeAttribute);
                builder.OpenElement(24, "img");
                builder.AddAttribute(25, "class", "image-thumb");
                builder.AddAttribute(26, "src", photo);
                builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleTapPhoto(photo)));
                builder.AddAttribute(28, _scopeAttribute);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        // The guard checks RecordingsBase64 but the loop walks RecordingModels; FetchDataAsync
        // builds the second from the first, so their counts match.
        if (note.RecordingsBase64.Count > 0)
        {
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "content-title-bold");
            builder.AddAttribute(31, _scopeAttribute);
            builder.AddContent(32, L("Recordings"));
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "media-grid");
            builder.AddAttribute(35, _scopeAttribute);

            foreach (var recording in note.RecordingModels)
            {
                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", "image-thumb-container");
                builder.AddAttribute(38, _scopeAttribute);

                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "center-in-parent note-description");
                builder.AddAttribute(41, _scopeAttribute);
                // While a recording plays, its label switches to the localized Stop and its icon
                // to the stop icon.
                builder.AddContent(42, recording.IsPlaying ? L("Stop") : recording.Description);
                builder.CloseElement();

                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "image-thumb-overlay");
                builder.AddAttribute(45, "style", " top: 90px; right: 50px;");
                // Each overlay captures its own recording, so HandleStartStopAudio receives the
                // model that was tapped.
                builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => HandleStartStopAudio(recording)));
                builder.AddAttribute(47, _scopeAttribute);
                builder.OpenComponent<TelerikSvgIcon>(48);
                builder.AddComponentParameter(49, "Icon", recording.IsPlaying ? (ISvgIcon)SvgIcon.Stop : (ISvgIcon)SvgIcon.Play);
                builder.AddComponentParameter(50, "Size", "lg");
                builder.AddComponentParameter(51, "ThemeColor", "dark");
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // If the fetch does not finish synchronously, ComponentBase renders once before the data
        // arrives, showing the empty-state message until FetchDataAsync calls StateHasChanged.
        await FetchDataAsync();
    }

    private async Task FetchDataAsync()
    {
        // The loader stays up across the fetch and the conversion, and is hidden just before the
        // final re-render.
        LoaderService.Show();

        var notes = await NativeDataService.FetchFieldNotes();

        // A null or empty result adds nothing, leaving the list empty and the empty-state message
        // visible.
        if (notes != null && notes.Count > 0)
        {
            foreach (var note in notes)
            {
                // Photos get a PNG data-URL prefix so they can be used directly as img src.
                // RecordingsBase64 stays raw, and each recording is also wrapped in a
                // RecordingModel. That wrapping runs GetRecordingDescription, so durations are
                // read during loading.
                var fieldNoteModel = new FieldNoteModel
                {
                    Id = note.Id,
                    Note = note.Note,
                    CreatedDateTime = note.CreatedDateTime,
                    EntityName = note.EntityName,
                    RecordingsBase64 = note.RecordingsBase64,
                    PhotosBase64 = note.PhotosBase64.Select(x => "data:image/png;base64," + x).ToList(),
                    RecordingModels = note.RecordingsBase64.Select(x => new RecordingModel
                    {
                        MediaData = x,
                        Description = GetRecordingDescription(x)
                    }).ToList(),
                    Unsent = note.Unsent
                };

                _notesList.Add(fieldNoteModel);
            }
        }

        // Makes the panel bar re-read the list, since the items were added to the same instance it
        // already holds.
        PanelBarRef?.Rebind();

        LoaderService.Hide();
        // Re-renders so the new notes and the empty-state check reflect the loaded list.
        StateHasChanged();
    }

    /// <summary>
    /// Works as a toggle across all notes. If anything is playing, any tap stops playback and
    /// clears every flag, even when a different recording was tapped; otherwise the tapped
    /// recording is flagged and started.
    /// </summary>
    private void HandleStartStopAudio(RecordingModel audio)
    {
        if (_isPlayingAudio)
        {
            _audioHelper?.StopAudio();
            _notesList.ForEach(item => item.RecordingModels.ForEach(recording => recording.IsPlaying = false));
        }
        else
        {
            _audioHelper ??= new AudioHelper();
            audio.IsPlaying = true;
            // The callback captures the tapped model so the end-of-playback handler clears the
            // right flag.
            _audioHelper.PlayAudioFromBase64(audio.MediaData, (sender, e) => HandlePlaybackEnded(sender, e, audio));
        }

        StateHasChanged();
    }

    /// <summary>
    /// Runs when the audio helper signals the end of playback; it clears the flag and re-renders so
    /// the icon returns to play.
    /// </summary>
    private void HandlePlaybackEnded(object sender, EventArgs e, RecordingModel model)
    {
        model.IsPlaying = false;
        StateHasChanged();
    }

    /// <summary>
    /// Produces the localized label with the duration cast to int, which truncates: a duration of
    /// 7.8 is passed as 7 into Play ({0} sec).
    /// </summary>
    private string GetRecordingDescription(string recording)
    {
        _audioHelper ??= new AudioHelper();
        var duration = _audioHelper.GetDurationFromBase64(recording);
        return L("Play ({0} sec)", (int)duration);
    }

    /// <summary>
    /// Needs no StateHasChanged, because it runs from a click EventCallback created with this
    /// component as receiver, which re-renders afterwards.
    /// </summary>
    private void HandleTapPhoto(string image)
    {
        _imageViewerImage = image;
        _isImageViewerWindowVisible = true;
    }

    /// <summary>
    /// Passes the text and any format arguments straight to the localization service.
    /// </summary>
    private string L(string s, params object[] args) => LocalizationService.Localize(s, args);

    public enum NoteEntityKind
    {
        Employee = 1,
        Location = 2,
        CostCode = 3,
        Equipment = 4
    }

    /// <summary>
    /// Adds per-recording playback state; on instances built by FetchDataAsync, PhotosBase64 holds
    /// data URLs rather than raw base64.
    /// </summary>
    public class FieldNoteModel : FieldNote
    {
        public List<RecordingModel> RecordingModels { get; set; } = new List<RecordingModel>();
    }

    /// <summary>
    /// MediaData holds the raw base64 recording handed to the audio helper; Description is the
    /// label shown while the recording is not playing.
    /// </summary>
    public class RecordingModel
    {
        public string Description { get; set; }
        public required string MediaData { get; set; }
        public bool IsPlaying { get; set; }
    }
}
