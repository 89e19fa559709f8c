using Fabric.Base;
using Fabric.Blazor.UI;
using Fabric.Blazor.UI.Shared;
using Fabric.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using System.Collections.Generic;

namespace Fabric.Blazor.Host
{
    public partial class BlazorPage : ContentPage
    {
        private readonly IBlazorHostAccess _hostAccess;

        /// <summary>
        /// The host access object and start path are handed to the root component unchanged; they
        /// are not checked for null here.
        /// </summary>
        public BlazorPage(string startPath, IBlazorHostAccess hostAccess)
        {
            _hostAccess = hostAccess;
            // Must run before bannerLabel is touched, since the named controls exist only after
            // the XAML is loaded.
            InitializeComponent();

            // A missing service or failing preference read leaves the banner hidden instead of
            // failing page creation.
            try {
                var prefs = Ioc.Container.GetService<IAppPrefsService>();
                // Only the exact value 1 shows the banner; any other value hides it.
                bannerLabel.IsVisible = prefs.EnableBlazorScreens == 1;
            }
            catch { }

            // Initialized from C# rather than Razor, even though it technically involves more steps,
            // because (1) the hosting API is a bit more clear without Razor magic involved, and
            // (2) we can pass C# objects as parameters rather than string attribute values, and
            // (3) design-time IntelliSense doesn't work for string attribute values in Visual Studio

            blazorWebView.RootComponents.Add(new RootComponent
            {
                ComponentType = typeof(Main),
                Selector = "#app",
                Parameters = new Dictionary<string, object?>
                {
                    { nameof(Main.HostAccess), _hostAccess },
                    { nameof(Main.StartPath), startPath }
                }
            });
        }
    }
}
