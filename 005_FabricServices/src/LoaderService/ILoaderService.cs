/*
 * Loader visibility through Show and Hide, with matching events and a Visible flag.
 */
using System;

namespace Fabric.Services.LoaderService;

public interface ILoaderService
{
    event Action OnShow;
    event Action OnHide;
    
    bool Visible { get; }
    
    void Show();
    void Hide();
}
