using System;
using Microsoft.Extensions.Logging;

namespace Fabric.Base.Android;

/// <summary>
/// The ILogger the app registers: every entry goes to LogHost.Default, errors and worse as errors,
/// information and warnings as info, the rest as debug.
/// </summary>
public class Logger : ILogger
{
    public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

    public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
    {
        if (!IsEnabled(logLevel))
            return;

        var message = formatter(state, exception);
        if (logLevel >= LogLevel.Error)
        {
            if (exception != null)
                LogHost.Default.Error(exception, message);
            else
                LogHost.Default.Error(message);
        }
        else if (logLevel >= LogLevel.Information)
        {
            LogHost.Default.Info(message);
        }
        else
        {
            LogHost.Default.Debug(message);
        }
    }
}
