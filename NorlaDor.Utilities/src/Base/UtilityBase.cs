/*
 * Holds the process-wide default text encoding and culture that other helpers read whenever a
 * caller passes none; both are settable, so a change affects every later call.
 */
using System.Text;
using System.Globalization;

namespace NorlaDor.Utilities.Base
{
    public static class UtilityBase
    {
        public static Encoding DefaultEncoding { get; set; }

        public static CultureInfo DefaultCulture { get; set; }

        /// <summary>
        /// Runs once, before first use: UTF-8 as the encoding, and the culture current on the
        /// initializing thread at that moment, which later culture changes do not update.
        /// </summary>
        static UtilityBase()
        {
            DefaultEncoding = Encoding.UTF8;
            DefaultCulture = CultureInfo.CurrentCulture;
        }
    }
}
