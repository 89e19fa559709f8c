using System;

namespace Fabric.Services.LoaderService;

/// <summary>
/// The app-wide busy indicator's state; the views show or hide it on the events.
/// </summary>
public class LoaderService : ILoaderService
{
    public event Action OnShow;
    public event Action OnHide;

    public bool Visible { get; private set; }

    public void Show()
    {
        Visible = true;
        OnShow?.Invoke();
    }

    public void Hide()
    {
        Visible = false;
        OnHide?.Invoke();
    }
}
