/*
 * Converts between enum members and text, preferring a member's [Description] over its name in
 * both directions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Fabric.Base;

public static class EnumExtensions
{
    /// <summary>The [Description] text of an enum member, else its name.</summary>
    public static string StringValueOf(this Enum value)
    {
        // For a value with no single matching member, such as an undefined number, the attribute
        // lookup gives null and the result falls back to ToString.
        return value.GetAttributeFirstOrDefault<DescriptionAttribute>()?.Description ?? value.ToString();
    }

    /// <summary>The member of <paramref name="enumType"/> whose [Description] or name is <paramref name="value"/>.</summary>
    public static object EnumValueOf(this string value, Type enumType)
    {
        foreach (var name in Enum.GetNames(enumType))
        {
            var field = enumType.GetField(name);
            // Members are tried in declaration order, and the first whose description or name
            // equals value wins. For example, a member Wet with Description "w" matches both "w"
            // and "Wet". The comparison is case-sensitive.
            if (field.GetCustomAttribute<DescriptionAttribute>()?.Description == value || name == value)
            {
                return Enum.Parse(enumType, name);
            }
        }
        // Reached when no member matches, including for an empty enum.
        throw new ArgumentException($"{value} is not a value of {enumType.Name}");
    }

    public static TAttribute GetAttributeFirstOrDefault<TAttribute, TEnum>(this TEnum value)
        where TAttribute : Attribute
        where TEnum : Enum
    {
        return ((Enum)value).GetAttributeFirstOrDefault<TAttribute>();
    }

    private static TAttribute GetAttributeFirstOrDefault<TAttribute>(this Enum value) where TAttribute : Attribute
    {
        // GetField finds only a single named member. A combined flags value such as "A, B", or a
        // bare number, has no field, so null is returned.
        return value.GetType().GetField(value.ToString())?.GetCustomAttributes<TAttribute>(false).FirstOrDefault();
    }
}
