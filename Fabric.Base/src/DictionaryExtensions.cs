using System;
using System.Collections.Generic;

namespace Fabric.Base;

public static class DictionaryExtensions
{
    /// <summary>The value under <paramref name="key"/>, made by <paramref name="create"/> and stored first if there is none.</summary>
    public static TValue GetOrAddValue<TKey, TBase, TValue>(this IDictionary<TKey, TBase> dictionary, TKey key, Func<TValue> create)
        where TValue : TBase
    {
        if (dictionary.TryGetValue(key, out var value) && value is TValue found)
        {
            return found;
        }
        var created = create();
        dictionary[key] = created;
        return created;
    }

    /// <summary>The value under <paramref name="key"/> if there is one of type <typeparamref name="TValue"/>, else null.</summary>
    public static TValue GetValue<TValue, TKey, TBase>(this IDictionary<TKey, TBase> dictionary, TKey key)
        where TValue : class, TBase
    {
        return dictionary.TryGetValue(key, out var value) ? value as TValue : null;
    }
}
