/*
 * Returns true only for a non-null sequence with at least one element; Count() may walk the whole
 * sequence to decide this.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaldaNix.MyDealer.Core
{
    public static class IEnumerableExtensions
    {
        public static bool IsNotNullOrEmpty<T>(this IEnumerable<T> ie)
        {
            return ie != null && ie.Count() > 0;
        }
    }
}
