using System;
using System.Threading.Tasks;

namespace Fabric.Base;

public static class TaskExtensions
{
    /// <summary>Lets a task run on without awaiting it; a fault is logged, not thrown.</summary>
    public static async void Forget(this Task task)
    {
        try
        {
            await task.ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            LogHost.Default.Error(ex, "Forget");
        }
    }
}
