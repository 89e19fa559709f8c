// Stands in for the web view's hosting: an ASP.NET Core app on 127.0.0.1 that serves the host page and its root components over Blazor Server.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Components.WebView;

namespace Microsoft.AspNetCore.Components.WebView.Maui
{
    internal sealed class WebViewServer : IAsyncDisposable
    {
        /// <summary>The app's registrations (from AddMauiBlazorWebView).</summary>
        internal static IServiceCollection AppServices;

        private readonly BlazorWebView _view;
        private WebApplication _app;

        public WebViewServer(BlazorWebView view) => _view = view;

        public Uri Url { get; private set; }

        /// <summary>The host page's file; a relative HostPage is taken from the program's folder.</summary>
        internal string HostPagePath => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, _view.HostPage ?? "wwwroot/index.html"));

        public async Task StartAsync()
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory,
                WebRootPath = Path.GetDirectoryName(HostPagePath),
            });
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, 0));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // Singletons are the app's own instances (through the app's container once it exists);
            // the other registrations are repeated here; not the hosting ones (environment, hosted services,
            // logging, options, configuration, metrics), which this host has of its own.
            var appProvider = Fabric.Base.Ioc.Container?.Services;
            foreach (var d in (AppServices ?? new ServiceCollection()).Where(d => d.ServiceType.Namespace?.StartsWith("Microsoft.Extensions.") != true))
            {
                if (d.Lifetime == ServiceLifetime.Singleton && appProvider != null && !d.ServiceType.IsGenericTypeDefinition && d.ServiceKey == null)
                    builder.Services.AddSingleton(d.ServiceType, _ => appProvider.GetService(d.ServiceType));
                else
                    builder.Services.Add(d);
            }
            builder.Services.AddSingleton(_view);
            builder.Services.AddSingleton(this);
            builder.Services.AddRazorComponents().AddInteractiveServerComponents();

            _app = builder.Build();
            _app.UseStaticFiles();
            _app.UseAntiforgery();
            _app.MapRazorComponents<HostDocument>().AddInteractiveServerRenderMode();
            await _app.StartAsync();
            Url = new Uri(_app.Urls.First());
        }

        public async ValueTask DisposeAsync()
        {
            if (_app == null) return;
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }

}

namespace Microsoft.AspNetCore.Components.WebView
{
    using Microsoft.AspNetCore.Components.WebView.Maui;

    /// <summary>
    /// The host page as the document: its markup, with the root components (of selector "#id")
    /// inside the element of that id, and the Blazor Server script in place of the web view's.
    /// </summary>
    public sealed class HostDocument : ComponentBase
    {
        [Inject] private BlazorWebView View { get; set; }
        [Inject] private WebViewServer Server { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var html = File.ReadAllText(Server.HostPagePath).Replace("_framework/blazor.webview.js", "_framework/blazor.web.js");
            var head = html.IndexOf("<head>", StringComparison.OrdinalIgnoreCase);
            if (head >= 0) html = html.Insert(head + 6, "<base href=\"/\" />");
            var rest = html;
            var seq = 0;
            for (var i = 0; i < View.RootComponents.Count; i++)
            {
                var id = View.RootComponents[i].Selector?.TrimStart('#');
                var open = rest.IndexOf($"id=\"{id}\"", StringComparison.Ordinal);
                if (id == null || open < 0) continue;
                var at = rest.IndexOf('>', open) + 1;
                builder.AddMarkupContent(seq++, rest.Substring(0, at));
                builder.OpenComponent<RootHost>(seq++);
                builder.AddComponentParameter(seq++, nameof(RootHost.Index), i);
                builder.AddComponentRenderMode(new InteractiveServerRenderMode(prerender: false));
                builder.CloseComponent();
                rest = rest.Substring(at);
            }
            builder.AddMarkupContent(seq, rest);
        }

        /// <summary>The route of every address, so that the document is served for each of the app's routes.</summary>
        [Route("/{*path}")]
        public sealed class AnyPath : ComponentBase { }
    }

    /// <summary>One root component of the view, with its parameters as the app gave them.</summary>
    public sealed class RootHost : ComponentBase
    {
        [Inject] private BlazorWebView View { get; set; }
        [Parameter] public int Index { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var root = View.RootComponents[Index];
            builder.OpenComponent(0, root.ComponentType);
            foreach (var p in root.Parameters ?? new System.Collections.Generic.Dictionary<string, object>())
                builder.AddComponentParameter(1, p.Key, p.Value);
            builder.CloseComponent();
        }
    }
}
