using System.Windows.Input;
using Fabric.Base;

namespace Fabric.ViewModels;

/// <summary>
/// An ICommand over parameterless delegates; the command parameter is ignored. With no canExecute
/// given, the command can always execute, and Execute does nothing while it cannot.
/// </summary>
public class RelayCommand : ICommand
{
    private readonly Action _execute;
    private readonly Func<bool> _canExecute;

    public event EventHandler CanExecuteChanged;

    public RelayCommand(Action execute)
        : this(execute, null)
    {
    }

    public RelayCommand(Action execute, Func<bool> canExecute)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

    public void Execute(object parameter)
    {
        if (CanExecute(parameter))
        {
            _execute();
        }
    }
}

/// <summary>
/// An ICommand over delegates that take the command parameter as T.
/// </summary>
public class RelayCommand<T> : ICommand
{
    private readonly Action<T> _execute;
    private readonly Func<T, bool> _canExecute;

    public event EventHandler CanExecuteChanged;

    public RelayCommand(Action<T> execute)
        : this(execute, null)
    {
    }

    public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Cast(parameter));

    public void Execute(object parameter)
    {
        if (CanExecute(parameter))
        {
            _execute(Cast(parameter));
        }
    }

    private static T Cast(object parameter) => parameter == null ? default : (T)parameter;
}

/// <summary>
/// An ICommand over asynchronous delegates: Execute starts the task and does not wait for it.
/// </summary>
public class RelayCommandAsync<T> : ICommand
{
    private readonly Func<T, Task> _execute;
    private readonly Func<T, bool> _canExecute;

    public event EventHandler CanExecuteChanged;

    public RelayCommandAsync(Func<T, Task> execute, Func<T, bool> canExecute)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Cast(parameter));

    public void Execute(object parameter)
    {
        if (CanExecute(parameter))
        {
            _execute(Cast(parameter)).Forget();
        }
    }

    private static T Cast(object parameter) => parameter == null ? default : (T)parameter;
}
