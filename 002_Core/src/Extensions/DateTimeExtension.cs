/*
 * Calendar helpers on DateTime: marking a value as local time, finding the first and last day of
 * its month, and stepping one calendar month back or forward.
 */
using System;

namespace Core.Extensions
{
    public static class DateTimeExtension
    {
        public static DateTimeOffset ToLocalDateTimeOffset(this DateTime dateTime)
        {
            // SpecifyKind only relabels the kind and keeps the clock value, so the offset comes
            // from the local time zone.
            return new DateTimeOffset(DateTime.SpecifyKind(dateTime, DateTimeKind.Local));
        }

        public static DateTime GetFirstDateOfMonth(this DateTime dateTime)
        {
            return new DateTime(dateTime.Year, dateTime.Month, 1, 0, 0, 0);
        }

        public static DateTime GetLastDateOfMonth(this DateTime dateTime)
        {
            var firstDateOfMonth = dateTime.GetFirstDateOfMonth();
            // For any day in February of a leap year, the first is the 1st, one month on is 1
            // March, and one day back is 29 February, at midnight.
            return firstDateOfMonth.AddMonths(1).AddDays(-1);
        }

        public static DateTime Get30DaysAgo(this DateTime dateTime)
        {
            // AddMonths clamps the day, so from 31 March this gives the last day of February.
            return dateTime.AddMonths(-1);
        }

        public static DateTime GetNext30Days(this DateTime dateTime)
        {
            return dateTime.AddMonths(1);
        }
    }
}
