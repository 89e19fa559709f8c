using System;
using System.Diagnostics;

namespace Fabric.Base;

/// <summary>
/// The app's logger: every part writes through LogHost.Default.
/// </summary>
public class LogHost
{
    public static LogHost Default { get; } = new LogHost();

    /// <summary>Where each formatted line goes; the host may point it at its own log.</summary>
    public static Action<string> Sink { get; set; } = line => System.Diagnostics.Trace.WriteLine(line);

    public void Debug(string message) => Write("DEBUG", message);

    public void Info(string message) => Write("INFO", message);

    public void Error(string message) => Write("ERROR", message);

    public void Error(Exception exception, string message) => Write("ERROR", $"{message}: {exception}");

    private static void Write(string level, string message) => Sink?.Invoke($"{DateTime.Now:O} {level} {message}");
}
