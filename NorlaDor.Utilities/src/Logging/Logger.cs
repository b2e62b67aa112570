/*
 * Implements ILogger by forwarding each severity level to one log4net logger. That logger is
 * static and named for this class, so all Logger instances share it.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using NorlaDor.Utilities.Helpers;

using log4net;

namespace NorlaDor.Utilities.Logging
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Inside the static initializer, GetCurrentMethod is the type initializer, so
        /// DeclaringType is Logger and the log4net logger is named for it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public void DebugLog(string msg, Exception ex = null)
        {
            // With no exception, the message-only log4net overload is used. Otherwise the
            // exception is passed along so its details are logged. The other levels below follow
            // the same pattern.
            if (ObjectHelper.IsNull(ex))
            {
                log.Debug(msg);
                return;
            }
            log.Debug(msg, ex);
        }


        public void InfoLog(string msg, Exception ex = null)
        {
            if (ObjectHelper.IsNull(ex))
            {
                log.Info(msg);
                return;
            }
            log.Info(msg, ex);
        }

        public void WarningLog(string msg, Exception ex = null)
        {
            if (ObjectHelper.IsNull(ex))
            {
                log.Warn(msg);
                return;
            }
            log.Warn(msg, ex);
        }

        public void ErrorLog(string msg, Exception ex = null)
        {
            if (ObjectHelper.IsNull(ex))
            {
                log.Error(msg);
                return;
            }
            log.Error(msg, ex);
        }

        public void FatalLog(string msg, Exception ex = null)
        {
            if (ObjectHelper.IsNull(ex))
            {
                log.Fatal(msg);
                return;
            }
            log.Fatal(msg, ex);
        }
    }
}
