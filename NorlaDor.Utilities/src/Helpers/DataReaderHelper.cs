/*
 * Extension methods over an IDataReader: one streams its rows as a lazy sequence, the other checks
 * the current result set's columns by name.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace NorlaDor.Utilities.Helpers
{
    public static class DataReaderHelper
    {
        /// <summary>
        /// Lazy: Read is not called until enumeration starts. Each step yields the same reader
        /// object, already advanced, so read its values before moving to the next item.
        /// </summary>
        public static IEnumerable<IDataRecord> AsEnumerable(this IDataReader src)
        {
            while (src.Read())
            {
                yield return src;
            }
        }

        public static bool IsColumnExists(this IDataReader src, string columnName)
        {
            // Linear scan of the field names, compared case-insensitively with invariant culture;
            // "ID" matches a column named "Id".
            for (var i = 0; i < src.FieldCount; i++)
            {
                if (src.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
