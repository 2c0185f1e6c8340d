/*
 * Static helpers that format the current local time as strings, optionally shifted by offsets.
 * Other helpers count elapsed time from a parsed date string, or from midnight today when no
 * string is given.
 */
using System;

namespace Reference.Common
{
    public class Helper
    {
        public static string CreateGuid()
        {
            // Format "N" gives 32 hex digits with no hyphens or braces.
            return System.Guid.NewGuid().ToString("N");
        }
        /// <summary>
        /// Offsets may be negative, so DateNow(-1) gives yesterday in yyyy-MM-dd form.
        /// </summary>
        public static string DateNow(int day = 0)
        {
            DateTime dtNow = DateTime.Now;

            dtNow = dtNow.AddDays(day);

            return dtNow.ToString("yyyy-MM-dd");
        }
        public static string TimeNow(int hour = 0, int minute = 0, int second = 0)
        {
            DateTime dtNow = DateTime.Now;

            dtNow = dtNow.AddHours(hour);
            dtNow = dtNow.AddMinutes(minute);
            dtNow = dtNow.AddSeconds(second);

            return dtNow.ToString("HH:mm:ss");
        }
        /// <summary>
        /// Offsets are added day, hour, minute, second in turn, and the result uses the 24-hour
        /// clock.
        /// </summary>
        public static string DateTimeNow(int day = 0, int hour = 0, int minute = 0, int second = 0)
        {
            DateTime dtNow = DateTime.Now;

            dtNow = dtNow.AddDays(day);
            dtNow = dtNow.AddHours(hour);
            dtNow = dtNow.AddMinutes(minute);
            dtNow = dtNow.AddSeconds(second);

            return dtNow.ToString("yyyy-MM-dd HH:mm:ss");
        }
        public static int SecondNow(string dtStr = "")
        {
            // An empty string means midnight today. Any other string goes to DateTime.Parse, which
            // throws if it cannot read it.
            DateTime dt = dtStr != "" ? DateTime.Parse(dtStr) : DateTime.Now.Date;

            int iSecond = 0;
            var ts = DateTime.Now - dt;
            // Only the Hours, Minutes and Seconds parts of the span count, and whole days are left
            // out. At 01:02:03 with the default start this gives 3723.
            iSecond = ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;

            return iSecond;
        }
        public static int MinuteNow(string dtStr = "")
        {
            DateTime dt = dtStr != "" ? DateTime.Parse(dtStr) : DateTime.Now.Date;

            int iMinute = 0;
            var ts = DateTime.Now - dt;
            // At 01:02:03 with the default start this gives 62.
            iMinute = ts.Hours * 60 + ts.Minutes;

            return iMinute;
        }
        public static int HourNow(string dtStr = "")
        {
            DateTime dt = dtStr != "" ? DateTime.Parse(dtStr) : DateTime.Now.Date;

            int iHour = 0;
            var ts = DateTime.Now - dt;
            iHour = ts.Hours;

            return iHour;
        }
        /// <summary>
        /// Unlike the methods above, this counts whole days. A span of 1 day and 10 seconds gives
        /// "86410". The default start is 1970-01-01 in local time.
        /// </summary>
        public static string GetTimeSpan(string tme = "1970-01-01 00:00:00")
        {
            DateTime time1 = DateTime.Now;
            DateTime time2 = DateTime.Parse(tme);
            var ts = time1 - time2;

            return (ts.Days * 24 * 3600 + ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds).ToString();
        }
    }
}
