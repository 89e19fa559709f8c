/*
 * Shows one schedule attachment for an employee, taken from a local cache or downloaded and then
 * cached. Initialisation reads the cache first and downloads only when nothing was cached and the
 * device is online. It then picks a viewer by file extension: a PDF through FileData, images
 * pushed to the page through JS interop, or UTF-8 text through TextData. When no bytes are
 * obtained, it records a failure event and flags whether the device is offline.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Telerik.Blazor.Components;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Fabric.Model.DataObjects;
using static Fabric.Services.AnalyticsService;
using Fabric.Services.Data.Schedules;

namespace Fabric.Blazor.UI.Pages.Schedules
{ 
    public partial class SchedulesFileViewer : ComponentBase
    {
        #region Properties/Fields

        [CascadingParameter]
        TelerikNotification NotificationService { get; set; }

        [Inject] Fabric.Services.LoaderService.ILoaderService _loaderService { get; set; }
        [Inject] ILocalizationService _localizationService { get; set; }
        [Inject] IConnectivityService _connectivityService { get; set; }
        [Inject] ISchedulesRemoteDataProvider _remoteDataProvider { get; set; }
        [Inject] IAnalyticsService _analyticsService { get; set; }
        [Inject] IFileSystemService _fileSystemService { get; set; }
        [Inject] IJSRuntime JS { get; set; }

        [Parameter] public EventCallback OnClose { get; set; }
        [Parameter] public required long AttachmentId { get; set; }
        [Parameter] public required string AtachmentFileExtension { get; set; }
        [Parameter] public required Guid EmployeeId { get; set; }

        TelerikTextArea TextAreaRef { get; set; }
        /// <summary>
        /// True only when loading failed and the device had no connectivity at that moment.
        /// </summary>
        bool IsOffline { get; set; } = false;

        bool IsPdfViewerVisible { get; set; } = false;
        bool IsTextViewerVisible { get; set; } = false;

        /// <summary>
        /// Set only for PDF attachments; every other type leaves it null.
        /// </summary>
        public byte[] FileData { get; set; }
        string TextData { get; set; }

        #endregion

        #region Lifecycle

        protected override async Task OnInitializedAsync()
        {
            byte[] data = null;

            // The cache key combines employee and attachment, e.g. attachment 42 gives
            // "ScheduleAttachment.{EmployeeId}.42", so copies for different employees stay apart.
            string fileName = $"ScheduleAttachment.{EmployeeId}.{AttachmentId}";

            if (_fileSystemService.CachedFileExists(fileName))
            {
                data = await _fileSystemService.ReadAllBytesFromCache(fileName);
            }

            if (data == null && _connectivityService.HasConnectivity)
            {
                _loaderService.Show();
                // Renders now so the loader appears while initialisation is still awaiting the
                // download.
                StateHasChanged();

                try
                {
                    var url = await _remoteDataProvider.GetUrlForAttachment(AttachmentId);
                    data = await _remoteDataProvider.DownloadAttachment(url);
                    // Data is assigned before the cache write, so if the write fails the error is
                    // reported but the downloaded file is still shown.
                    await _fileSystemService.WriteAllBytesToCache(fileName, data);
                }
                catch (Exception e)
                {
                    NotificationService.ShowException(e, _connectivityService, _localizationService);
                }

                _loaderService.Hide();
                StateHasChanged();
            }

            if (data == null)
            {
                _analyticsService.Custom(Feature.ScheduleAttachment, Property.Type, Value.LoadAttachmentFailure);
                
                // A failure while online leaves IsOffline false, so only a missing connection is
                // flagged as offline.
                IsOffline = !_connectivityService.HasConnectivity;
            }
            else
            {
                // Matching is exact and includes the leading dot, so an extension such as ".PDF"
                // falls to the default case and no viewer is shown.
                switch (AtachmentFileExtension)
                {
                    case ".pdf":
                        {
                            IsPdfViewerVisible = true;
                            FileData = data;
                            break;
                        }
                    case ".jpg":
                    case ".png":
                    case ".bmp":
                    case ".jpeg":
                    case ".webp":
                        {
                            // The bytes are streamed to the page's setImage function for the
                            // "image" element, and then pan and zoom is enabled on its container.
                            var stream = new DotNetStreamReference(new MemoryStream(data));
                            await JS.InvokeVoidAsync("setImage", "image", stream);
                            await JS.InvokeVoidAsync("enablePanZoom", "imageContainer");
                            break;
                        }
                    case ".txt":
                        {
                            IsTextViewerVisible = true;
                            TextData = Encoding.UTF8.GetString(data);
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Records the view once per component instance, with the connectivity state at
                // first render.
                _analyticsService.Show(Feature.ScheduleAttachment, _connectivityService.HasConnectivity);
            }

            return base.OnAfterRenderAsync(firstRender);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Localizes s and fills its placeholders from args.
        /// </summary>
        string L(string s, params object[] args) => _localizationService.Localize(s, args);
        #endregion
    }
}
