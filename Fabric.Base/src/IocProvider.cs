using System;

namespace Fabric.Base;

/// <summary>
/// Resolves services from the app's container. It is set up while the app is still being built, so
/// it resolves lazily from the provider handed to it once the app exists.
/// </summary>
public class IocProvider
{
    public IServiceProvider Services { get; set; }

    public T GetService<T>()
    {
        return (T)Services?.GetService(typeof(T));
    }
}
