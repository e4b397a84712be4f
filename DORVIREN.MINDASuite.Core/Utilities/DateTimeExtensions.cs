using System;

namespace DORVIREN.MINDASuite.Core.Utilities
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// How long before <paramref name="to"/> the date is, in days: "today", "1 day ago", "5 days ago".
        /// </summary>
        public static string GetDifferenceString(this DateTime from, DateTime to)
        {
            // Only calendar dates count, so 23:00 to 01:00 the next day is "1 day ago". A from
            // later than to also gives "today".
            var days = (to.Date - from.Date).Days;
            if (days <= 0)
                return "today";
            return days == 1 ? "1 day ago" : days + " days ago";
        }
    }
}
