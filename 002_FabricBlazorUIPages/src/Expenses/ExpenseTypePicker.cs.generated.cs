/*
 * Shows a modal picker that lists the expense types fetched from the native data service and lets
 * the user filter them by text and choose one. OpenAsync makes the window visible, fetches the
 * types and fills ListItemsCache with the full set, which the list view shows through ListItems.
 * Each edit of the search box restarts a one-shot 1-second timer, so PerformSearch runs once the
 * typing stops and replaces ListItems with a filtered copy of the cache. Clicking a row raises
 * OnSelected with an ExpenseType built from that row and then closes the window.
 */
#pragma warning disable 1591

namespace Fabric.Blazor.UI.Pages.Expenses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using Fabric.Blazor.UI;
    using Fabric.Blazor.UI.Shared;
    using Telerik.Blazor;
    using Telerik.Blazor.Components;
    using System.Net.Http;
    using Microsoft.AspNetCore.Components.Forms;
    using System.IO;
    using Telerik.SvgIcons;
    using System.Text.Json;
    using Fabric.Model.DataObjects;
    using System.Timers;
    using Fabric.Services;

    /// <summary>
    /// Selects the Expense Type.
    /// </summary>
    public class ExpenseTypePicker : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998

        /// <summary>
        /// Decides the window layout: tablets get a default-sized window with a Maximize action,
        /// and other devices open it maximized.
        /// </summary>
        [Inject]
        IDeviceInfoService DeviceInfoService { get; set; }

        /// <summary>
        /// Supplies the expense types, fetched again on every call to OpenAsync.
        /// </summary>
        [Inject]
        INativeDataService NativeDataService { get; set; }

        [Inject]
        IAppPrefsService AppPrefsService { get; set; }

        /// <summary>
        /// Used through L for the title and the search placeholder.
        /// </summary>
        [Inject]
        ILocalizationService LocalizationService { get; set; }

        /// <summary>
        /// Sequence numbers tag each frame for Blazor's diffing, so every call site keeps a fixed
        /// number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<TelerikWindow>(1);
            builder.AddComponentParameter(2, "Class", "no-padding-window standard-background-color");
            builder.AddComponentParameter(3, "Modal", true);
            builder.AddComponentParameter(4, "Width", "400px");
            builder.AddComponentParameter(5, "Height", "800px");
            builder.AddComponentParameter(6, "State", DeviceInfoService.IsTablet ? WindowState.Default : WindowState.Maximized);
            builder.AddComponentParameter(7, "Visible", IsOpen);
            // Writes the new visibility back into IsOpen, so closing from the window itself keeps
            // IsOpen in step with what is on screen.
            builder.AddComponentParameter(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsOpen = value));
            builder.AddAttribute(9, "WindowActions", (RenderFragment)(actions =>
            {
                if (DeviceInfoService.IsTablet)
                {
                    actions.OpenComponent<WindowAction>(10);
                    actions.AddComponentParameter(11, "Name", "Maximize");
                    actions.CloseComponent();
                }
            }));
            builder.AddAttribute(12, "WindowContent", (RenderFragment)(content =>
            {
                content.OpenComponent<NavigationBar>(13);
                content.AddComponentParameter(14, "Title", L("Expense Types"));
                content.AddComponentParameter(15, "OnClose", EventCallback.Factory.Create(this, Close));
                content.CloseComponent();

                content.OpenComponent<TelerikListView<ListItemViewModel>>(17);
                // The list shows whichever list ListItems refers to at render time, so a search
                // that assigns a new list changes the rows on the next render.
                content.AddComponentParameter(18, "Data", ListItems);
                content.AddComponentParameter(19, "Class", "standard-listview");
                content.AddComponentParameter(20, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.OpenElement(21, "div");
                    header.AddAttribute(22, "class", "textbox-icon-container");
                    header.OpenComponent<TelerikTextBox>(23);
                    header.AddComponentParameter(24, "Value", SearchText);
                    // Every value change goes through the debounce in HandleSearchText rather than
                    // filtering straight away.
                    header.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, HandleSearchText));
                    header.AddComponentParameter(26, "Placeholder", L("Search"));
                    header.CloseComponent();
                    // Set by PerformSearch only when the search text is not blank.
                    if (IsClearSearchButtonVisible)
                    {
                        header.OpenElement(27, "div");
                        header.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClearSearchButton));
                        header.OpenComponent<TelerikSvgIcon>(29);
                        header.AddComponentParameter(30, "Icon", (ISvgIcon)SvgIcon.X);
                        header.AddComponentParameter(31, "Size", "md");
                        header.AddComponentParameter(32, "ThemeColor", "dark");
                        header.CloseComponent();
                        header.CloseElement();
                    }
                    header.CloseElement();
                }));
                // The row template gets its row as context, and the click handler captures that
                // row to report it.
                content.AddComponentParameter(33, "Template", (RenderFragment<ListItemViewModel>)(context => item =>
                {
                    item.OpenElement(34, "div");
                    item.AddAttribute(35, "class", "standard-listview-item");
                    item.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => HandleSingleItemSelected(context)));
                    item.OpenElement(37, "div");
                    item.AddAttribute(38, "class", "entity-label");
                    item.AddContent(39, context.Title);
                    item.CloseElement();
                    item.CloseElement();
                }));
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

    /// <summary>
    /// Raised when user select an item.
    /// </summary>
        
        [Parameter]
        public EventCallback<Fabric.Model.DataObjects.ExpenseType> OnSelected { get; set; }

        /// <summary>
        /// Drives the window's Visible parameter.
        /// </summary>
        bool IsOpen { get; set; }
        /// <summary>
        /// Holds the rows on display, while ListItemsCache keeps the full fetched set that every
        /// search filters from.
        /// </summary>
        List<ListItemViewModel> ListItems = new List<ListItemViewModel>();

        List<ListItemViewModel> ListItemsCache = new List<ListItemViewModel>();

        /// <summary>
        /// With AutoReset off, each Start fires Elapsed at most once, 1000 ms later.
        /// </summary>
        System.Timers.Timer SearchTimer = new System.Timers.Timer(1000) { AutoReset = false };

        /// <summary>
        /// Creates the item view models.
        /// </summary>
        async Task CreateViewModelsAsync()
        {
            // Elapsed is raised on a timer thread, so PerformSearch hands its re-render to
            // InvokeAsync.
            SearchTimer.Elapsed += async (_, _) => await PerformSearch();
            IList<ExpenseType> types = await NativeDataService.FetchExpenseTypes();

            // Maps each type's Name to Title and its Guid to Id.
            ListItemsCache = types.Select(e => new ListItemViewModel { Title = e.Name, Id = e.Guid }).ToList();
            // Both fields refer to one list instance until a search or a clear assigns a copy to
            // ListItems.
            ListItems = ListItemsCache;
        }

        public async Task OpenAsync()
        {
            IsOpen = true;

            // ListItems may be the same instance as the cache, so this empties both until
            // CreateViewModelsAsync assigns new lists.
            ListItems.Clear();

            await CreateViewModelsAsync();

            StateHasChanged();
        }

        void Close()
        {
            IsOpen = false;
            StateHasChanged();
        }

        string SearchText;
        bool IsClearSearchButtonVisible;

        void HandleSearchText(string text)
        {
            SearchText = text;

            // Stopping before starting resets the countdown. If "ta" and then "tax" are typed
            // within a second, only one search runs, 1 s after the last keystroke, using "tax".
            SearchTimer.Stop();
            SearchTimer.Start();
        }

        void HandleClearSearchButton()
        {
            SearchText = string.Empty;
            IsClearSearchButtonVisible = false;
            // ToList gives ListItems its own copy, so the cache is not shared with the displayed
            // list.
            ListItems = ListItemsCache.ToList();
        }

        public async Task PerformSearch()
        {
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                IsClearSearchButtonVisible = true;
                // For example, with cached titles "Taxi" and "Hotel", the search "AX" matches
                // "Taxi" at index 1 without regard to case and keeps it, while "Hotel" returns -1
                // and is dropped.
                ListItems = ListItemsCache.Where(x => x.Title.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
            else
            {
                ListItems = ListItemsCache.ToList(); // Reset to full list
                IsClearSearchButtonVisible = false;
            }

            // Marshals the render onto the renderer's context, because this method runs from the
            // timer thread.
            await InvokeAsync(StateHasChanged);
        }

        private async Task HandleSingleItemSelected(ListItemViewModel item)
        {
            // Only Guid and Name are filled from the row, and the callback is awaited before the
            // window closes.
            await OnSelected.InvokeAsync(new ExpenseType
            {
                Guid = item.Id,
                Name = item.Title,
            });

            Close();
        }

        /// <summary>
        /// The row model behind each list item, holding the display name and the id of the expense
        /// type.
        /// </summary>
        class ListItemViewModel
        {
            public string Title { get; set; } = string.Empty;
            public Guid Id { get; set; } = Guid.Empty;
        }

        /// <summary>
        /// Passes the text and its format arguments to the localization service.
        /// </summary>
        string L(string s, params object[] args)
        {
            return LocalizationService.Localize(s, args);
        }

#pragma warning restore 1998
    }
}
#pragma warning restore 1591
