/*
 * Converts a count of units into bytes by repeated multiplication by 1024.
 */
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace NorlaDor.Utilities.Helpers
{
    public static class IntegerHelper
    {
        /// <summary>
        /// KB, MB and GB return int, so 2.GB() (2147483648) already exceeds Int32.MaxValue. Only TB
        /// works in long from its first multiplication, so 5.TB() gives 5497558138880.
        /// </summary>
        public static int KB(this int src)
            => src * 1024;

        public static int MB(this int src)
            => src.KB() * 1024;

        public static int GB(this int src)
            => src.MB() * 1024;

        public static long TB(this int src)
            => src * 1024L * 1024 * 1024 * 1024;
    }
}
