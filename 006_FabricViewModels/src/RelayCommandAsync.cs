namespace Fabric.ViewModels;

/// <summary>
/// A parameterless async command built on RelayCommandAsync&lt;object&gt;. The object parameter is
/// discarded, and without a predicate the command can always execute.
/// </summary>
public class RelayCommandAsync : RelayCommandAsync<object>
{
    public RelayCommandAsync(Func<Task> execute)
        : this(execute, () => true)
    {            
    }

    public RelayCommandAsync(Func<Task> execute, Func<bool> canExecute)
        : base((param) =>
        {
            return execute();
        }, (param) =>
        {
            return canExecute();
        })
    {        
    }
}
