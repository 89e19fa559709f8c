using System;
using System.IO;
using System.Threading.Tasks;

namespace Fabric.Base.Android;

/// <summary>
/// The app's local log file: LogHost writes its lines here once the host points LogHost.Sink at
/// Append, and the log service reads it to send it and deletes it once it was taken.
/// </summary>
public static class LogHostAccess
{
    private static readonly object Gate = new object();

    /// <summary>Where the log is kept; the host sets it to a file in the app's own storage.</summary>
    public static string FilePath { get; set; } = Path.Combine(Path.GetTempPath(), "fabric-log.txt");

    public static void Append(string line)
    {
        lock (Gate)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, line + Environment.NewLine);
        }
    }

    /// <summary>The whole log, or an empty text when nothing was logged yet.</summary>
    public static Task<string> ReadFile()
    {
        lock (Gate)
        {
            return Task.FromResult(File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty);
        }
    }

    public static void DeleteFile()
    {
        lock (Gate)
        {
            File.Delete(FilePath);
        }
    }
}
