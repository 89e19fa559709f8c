/*
 * Test doubles for services the view models depend on. A settings store is held in a dictionary. A
 * clock returns whatever time a test sets. A generic proxy implements any interface by recording
 * each call and answering with empty defaults. Tests set state on these directly and afterwards
 * inspect what was called.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Fabric.Services;

namespace Fabric.Tests.Services;

/// <summary>In-memory stored settings, as the device keeps them.</summary>
public class MemoryPrefs : IAppPrefsAccess
{
    /// <summary>
    /// Values are stored boxed, so each key must be read with the getter that matches the setter
    /// that wrote it. For example, a value written by SetInt and read by GetLong fails the unboxing
    /// cast.
    /// </summary>
    readonly ConcurrentDictionary<string, object> _values = new();

    /// <summary>
    /// A missing key yields the caller's default. A key set to null through SetString returns null,
    /// not the default.
    /// </summary>
    T Get<T>(string key, T defaultValue) => _values.TryGetValue(key, out var value) ? (T)value : defaultValue;

    public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
    public void SetInt(string key, int value) => _values[key] = value;
    public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
    public void SetLong(string key, long value) => _values[key] = value;
    public string GetString(string key, string defaultValue) => Get(key, defaultValue);
    public void SetString(string key, string value) => _values[key] = value;
    public Guid GetGuid(string key, Guid defaultValue) => Get(key, defaultValue);
    public void SetGuid(string key, Guid value) => _values[key] = value;
}

public class FixedClock : IDateTimeService
{
    /// <summary>
    /// The time stays fixed until a test assigns a new value; nothing advances it.
    /// </summary>
    public DateTime Now { get; set; } = new DateTime(2026, 3, 4, 9, 0, 0);
}

/// <summary>
/// An implementation of any interface that records its calls and returns defaults: empty lists for
/// collections, completed tasks of those for tasks.
/// </summary>
public class Recorder<T> : DispatchProxy where T : class
{
    public List<(string Method, object[] Args)> Calls { get; } = new();

    public static (T Instance, Recorder<T> Recorder) Create()
    {
        // DispatchProxy generates a subclass of Recorder<T> that also implements T. The same
        // object serves as the interface and, after the cast through object, as its recorder.
        var instance = Create<T, Recorder<T>>();
        return (instance, (Recorder<T>)(object)instance);
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        // Property accessors are recorded under their accessor names, such as get_Platform. The
        // lock keeps the list consistent when calls arrive from several threads.
        lock (Calls) Calls.Add((targetMethod.Name, args));
        var type = targetMethod.ReturnType;
        if (type == typeof(Task)) return Task.CompletedTask;
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
        {
            var resultType = type.GetGenericArguments()[0];
            // Task<X> is answered with Task.FromResult of the default for X, invoked by reflection
            // because X is known only at run time. For example, Task<List<int>> completes with an
            // empty List<int>.
            return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(resultType).Invoke(null, new[] { Default(resultType) });
        }
        return Default(type);
    }

    static object Default(Type type)
    {
        if (type == typeof(void)) return null;
        // Value types get their zero value, such as false, 0 or Guid.Empty.
        if (type.IsValueType) return Activator.CreateInstance(type);
        // A generic enumerable type with one type argument gets an empty List of that argument.
        // Every other reference type, including string, gets null.
        if (type.IsGenericType && type.GetGenericArguments().Length == 1 && typeof(System.Collections.IEnumerable).IsAssignableFrom(type))
            return Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()[0]));
        return null;
    }
}
