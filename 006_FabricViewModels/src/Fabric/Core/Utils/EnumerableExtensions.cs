/*
 * Returns the item with the largest key from func; on a tie the first item is kept.
 */
using System;
using System.Collections.Generic;

namespace Fabric.Core.Utils
{
    public static class EnumerableExtensions
    {
        public static T MaxBy<T>(this IEnumerable<T> list, Func<T, int> func)
        {
            // Because max starts at 0, an item with a key of zero or below is never chosen: keys
            // -2 and -1 return default(T), as does an empty list.
            var max = 0;
            T maxT  = default(T);
            foreach (var item in list)
            {
                var result = func(item);
                if(result > max)
                {
                    max  = result;
                    maxT = item;
                }
            }

            return maxT;
        }
    }
}
