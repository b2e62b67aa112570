/*
 * Extension methods over sequences: null and empty checks, eager and lazy per-item calls, null
 * filtering, CSV joining and duplicate detection, plus copies into a DataTable or a Collection.
 * Several methods reuse the Action overload of ForEach.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NorlaDor.Utilities.Helpers
{
    public static class EnumerableHelper
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> src)
            => (src == null || !src.Any());

        public static void ForEach<T>(this IEnumerable<T> src, Action<T> action)
        {
            foreach (var value in src)
            {
                action(value);
            }
        }

        /// <summary>
        /// Lazy: func runs only as the result is enumerated, and again on each re-enumeration.
        /// </summary>
        public static IEnumerable<TResult> ForEach<T, TResult>(this IEnumerable<T> src, Func<T, TResult> func)
        {
            foreach (var value in src)
            {
                yield return func(value);
            }
        }

        public static IEnumerable<T> IgnoreNullValues<T>(this IEnumerable<T> src)
        {
            // A null source gives an empty sequence instead of throwing.
            if (ReferenceEquals(src, null))
                yield break;

            foreach (var item in src.Where(x => !ReferenceEquals(x, null)))
                yield return item;
        }

        public static string ToCSVString<T>(this IEnumerable<T> src, char separator = ',')
        {
            if (src is null)
                return string.Empty;

            StringBuilder csv = new StringBuilder();

            // Items are written as-is, with no quoting, so an item that contains the separator
            // will split when read back. A null item writes nothing.
            src.ForEach(x => { csv.AppendFormat("{0}{1}", x, separator); });

            if (csv.Length == 0)
                return string.Empty;

            // Drops the trailing separator: [1,2,3] builds "1,2,3," and returns "1,2,3".
            return csv.ToString(0, csv.Length - 1);
        }

        public static T FirstOrNull<T>(this IEnumerable<T> src) where T : class
            => src.DefaultIfEmpty().FirstOrDefault();

        public static IEnumerable<T> GetDuplicatedItems<T>(this IEnumerable<T> src)
        {
            var checkedItems = new HashSet<T>();
            var duplicatedItems = new HashSet<T>();

            foreach (var item in src)
            {
                // An item is yielded once, at its second occurrence: [a,b,a,a,b] yields a, then b.
                if (!checkedItems.Add(item) && duplicatedItems.Add(item))
                    yield return item;
            }
        }

        public static DataTable ToDataTable<T>(this IEnumerable<T> src)
        {
            DataTable table = new DataTable();

            if (src.IsNullOrEmpty())
                return table;

            PropertyInfo[] pis = null;

            foreach (var item in src)
            {
                // The columns come from the first item's runtime type, and every later item is
                // read with those same PropertyInfo objects.
                if (Equals(pis, null))
                {
                    pis = item.GetType().GetProperties();
                    pis.ForEach(pi =>
                    {
                        Type t = pi.PropertyType;

                        // A Nullable<int> property becomes an int column, because DataColumn does
                        // not accept Nullable<T> as its data type.
                        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
                            t = t.GetGenericArguments()[0];
                        table.Columns.Add(new DataColumn(pi.Name, t));
                    });
                }

                var dr = table.NewRow();
                // A null property value is stored as DBNull.Value.
                pis.ForEach(pi => { dr[pi.Name] = pi.GetValue(item, null) ?? DBNull.Value; });

                table.Rows.Add(dr);
            }

            return table;
        }

        public static Collection<T> ToCollection<T>(this IEnumerable<T> src)
        {
            Collection<T> collection = new Collection<T>();

            src.ForEach(item => {
                collection.Add(item);
            });

            return collection;
        }
    }
}
