// Stands in for Microsoft.AspNetCore.Components.WebView.Maui's BlazorWebView, RootComponent and AddMauiBlazorWebView.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    public class RootComponent
    {
        public Type ComponentType { get; set; }
        public string Selector { get; set; }
        public IDictionary<string, object> Parameters { get; set; }
    }

    public class RootComponentsCollection : ObservableCollection<RootComponent> { }

    /// <summary>
    /// Shows the root components in a browser: while its page is shown (or after StartAsync) it
    /// serves them over Blazor Server on 127.0.0.1, with the app's services, inside HostPage.
    /// </summary>
    public class BlazorWebView : View
    {
        private WebViewServer _server;
        private Page _page;

        public string HostPage { get; set; }
        public RootComponentsCollection RootComponents { get; } = new();

        /// <summary>The address the components are served at, while they are.</summary>
        public Uri Url => _server?.Url;

        /// <summary>Raised when serving starts, with the address to open.</summary>
        public static event EventHandler<Uri> Started;

        public BlazorWebView()
        {
            ParentChanged += (_, _) => WatchPage();
        }

        public async Task<Uri> StartAsync()
        {
            if (_server == null)
            {
                var server = new WebViewServer(this);
                await server.StartAsync();
                _server = server;
                Started?.Invoke(this, server.Url);
            }
            return _server.Url;
        }

        public async Task StopAsync()
        {
            var server = _server;
            _server = null;
            if (server != null) await server.DisposeAsync();
        }

        private void WatchPage()
        {
            Element e = this;
            while (e != null && e is not Page) e = e.Parent;
            if (_page != null) { _page.Appearing -= PageAppearing; _page.Disappearing -= PageDisappearing; }
            _page = e as Page;
            if (_page != null) { _page.Appearing += PageAppearing; _page.Disappearing += PageDisappearing; }
        }

        private async void PageAppearing(object sender, EventArgs e) => await StartAsync();
        private async void PageDisappearing(object sender, EventArgs e) => await StopAsync();
    }

    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>Keeps the app's service registrations, which the served components resolve from.</summary>
        public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
        {
            WebViewServer.AppServices = services;
            return services;
        }
    }
}
