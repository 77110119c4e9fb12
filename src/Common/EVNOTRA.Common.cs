/*
 * The shared helpers that the DA classes call from EVNOTRA.Common: integer settings from the
 * application configuration, the formatting of text and dates before binding, and the message
 * shown when a call fails.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;

namespace EVNOTRA.Common
{
    public class ConfigHelper
    {
        /// <summary>
        /// The appSettings entry as an integer; a missing or non-numeric entry gives defaultValue.
        /// </summary>
        public static int GetConfigInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(ConfigurationManager.AppSettings[key], out value) ? value : defaultValue;
        }
    }

    public class DataFormat
    {
        /// <summary>Text to bind: null becomes empty, surrounding spaces are dropped.</summary>
        public static string FormatString(string s)
        {
            return s == null ? "" : s.Trim();
        }

        /// <summary>The day's first moment, 00:00:00.</summary>
        public static DateTime FormatDateTime00dian(DateTime d)
        {
            return d.Date;
        }

        /// <summary>The day's last second, 23:59:59.</summary>
        public static DateTime FormatDateTime23dian(DateTime d)
        {
            return d.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>A date read as text, written as yyyy-MM-dd HH:mm:ss; other text is kept.</summary>
        public static string FormatDateTime(string s)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : s;
        }
    }

    public class showinfo
    {
        /// <summary>Reports a message; a library has no window, so it goes to the trace.</summary>
        public static void ShowInfo(string message, bool isError)
        {
            Trace.WriteLine((isError ? "error: " : "") + message);
        }
    }
}
