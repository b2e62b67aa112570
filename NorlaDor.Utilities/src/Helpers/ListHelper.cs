/*
 * List helpers that insert items only when the list does not already contain them, returning how
 * many were inserted. They also find an index by predicate.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace NorlaDor.Utilities.Helpers
{
    public static class ListHelper
    {
        public static int InsertUnique<T>(this IList<T> src, T item, int? index = null)
        {
            var insertCount = 0;

            // Contains uses the list's equality, so a repeated item, even within the same batch,
            // is skipped and counts 0.
            if (!src.Contains(item))
            {
                if (index.HasValue)
                    src.Insert(index.Value, item);
                else
                    src.Add(item);
                insertCount++;
            }

            return insertCount;
        }

        public static int InsertRangeUnique<T>(this IList<T> src, IEnumerable<T> items, int? startIndex = null)
        {
            if (startIndex.HasValue)
                return items.Reverse().Sum(item => src.InsertUnique(item, startIndex.Value));
            return items.Sum(x => src.InsertUnique(x));
        }

        public static int IndexOf<T>(this IList<T> src, Func<T, bool> compare)
        {
            for (var i = 0; i < src.Count; i++)
            {
                if (compare(src[i]))
                    return i;
            }

            // Returns -1 when nothing matches, as List.IndexOf does.
            return -1;
        }
    }
}
