using System;
using Fabric.Services;

namespace Fabric.ViewModels
{
    /// <summary>
    /// Common lifecycle contract for screen view models: bind, first and later updates, then
    /// unbind.
    /// </summary>
    public interface IViewModel
    {
        Guid Id { get; }

        Screen Screen { get; }

        void Bind();

        void Unbind();

        /// <summary>
        /// Update for the first time
        /// </summary>
        void InitialUpdate();

        /// <summary>
        /// Update not for the first time
        /// </summary>
        void Update();

        /// <summary>
        /// Called when another screen is dismissed, with any extra data it returned.
        /// </summary>
        void ScreenDismissed(Screen screen, string extras);
        
        RelayCommand DismissCommand { get; }
    }
}
