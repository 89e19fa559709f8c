/*
 * Formats an object's readable public properties as one line of log text.
 */
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Fabric.Base;

public static class ObjectExtensions
{
    /// <summary>The type name and each public property as Name=Value, for logs.</summary>
    public static string ReportAllProperties(this object instance)
    {
        var type = instance.GetType();
        // Indexers are skipped because reading them would need arguments.
        var values = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.GetIndexParameters().Length == 0)
            .Select(p => $"{p.Name}={Format(p.GetValue(instance))}");
        return $"{type.Name} {{ {string.Join(", ", values)} }}";
    }

    private static string Format(object value)
    {
        // string and byte[] are matched before IEnumerable. Otherwise a string would print as a
        // list of chars and bytes as decimal numbers. Bytes become hex pairs, for example "01-0A".
        return value switch
        {
            null => "null",
            string text => text,
            byte[] bytes => System.BitConverter.ToString(bytes),
            IEnumerable items => "[" + string.Join(", ", items.Cast<object>()) + "]",
            _ => value.ToString(),
        };
    }
}
