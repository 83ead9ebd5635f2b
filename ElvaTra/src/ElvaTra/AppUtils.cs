using System;
using System.Configuration;

namespace ElvaTra
{
    static class AppUtils
    {
        /// <summary>
        /// Returns a value of the appSettings section of the application's config file.
        /// </summary>
        public static string GetSetting(string name)
        {
            return ConfigurationManager.AppSettings[name];
        }

        /// <summary>
        /// Formats a remaining time held as a DateTime counted from zero as minutes:seconds,
        ///		e.g. 90000 ms gives "1:30".
        /// </summary>
        public static string GetLeftTime(DateTime leftTime)
        {
            long minutes = leftTime.Ticks / TimeSpan.TicksPerMinute;
            return String.Format("{0}:{1:00}", minutes, leftTime.Second);
        }
    }
}
