/*
 * ReactiveUI binding converter that negates a bool, offering affinity 100 for bool-to-bool
 * bindings and 0 for any other pair.
 */
using ReactiveUI;
using Splat;
using System;

namespace Mobile.Shared.ValueConverters
{
    internal class BoolToInvertedConverter : IBindingTypeConverter, IEnableLogger
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType == typeof(bool) && toType == typeof(bool))
            {
                return 100;
            }

            return 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // Unboxing cast: a null or non-bool source throws instead of producing false.
            result = !(bool)from; 

            return true;
        }
    }
}
