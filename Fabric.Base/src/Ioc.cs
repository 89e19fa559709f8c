namespace Fabric.Base;

/// <summary>
/// The app-wide service locator for code that is not created by the container.
/// </summary>
public static class Ioc
{
    public static IocProvider Container { get; private set; }

    public static void Setup(IocProvider provider)
    {
        Container = provider;
    }
}
