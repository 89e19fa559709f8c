using System;

namespace Fabric.Services
{
    /// <summary>
    /// Provides a set of methods for performing system-supplied functions on a device from the app, such as:
    /// - Launching a web browser window
    /// </summary>
    public interface IAppLauncherService
    {
        /// <summary>
        /// Opens the given absolute URL outside the app.
        /// </summary>
        void LaunchWebBrowser(Uri url);
    }
}
