/*
 * An error boundary that logs each caught exception to the default log host, tagged
 * "ErrorBoundary", before the base boundary handles it.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;

namespace Fabric.Blazor.UI.Shared
{
    public class LoggingErrorBoundary : ErrorBoundary
    {
        protected override Task OnErrorAsync(Exception exception)
        {
            Fabric.Base.LogHost.Default.Error(exception, "ErrorBoundary");
            return base.OnErrorAsync(exception);
        }
    }
}
