/*
 * ReactiveUI binding converter from string to bool, offering affinity 100 only for that pair.
 */
using ReactiveUI;
using Splat;
using System;

namespace Mobile.Shared.ValueConverters
{
    internal class StringLengthToBoolConverter : IBindingTypeConverter, IEnableLogger
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType == typeof(string) && toType == typeof(bool))
            {
                return 100;
            }

            return 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // True when the string is null or empty, false otherwise: "" gives true and "ab" gives
            // false; a non-string source throws on the cast.
            result = string.IsNullOrEmpty((string)from);

            return true;
        }
    }
}
