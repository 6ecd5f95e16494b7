/*
 * Turns DateTimeOffset values into short Portuguese display labels relative to the current time,
 * and into day bounds. ToTimeline and ToChat share one decision path: today, yesterday, a weekday
 * name for two to six days ago, then day and month, with the year added for other years. They
 * differ only in the label for today. Apart from the fixed words, formatting follows the current
 * culture, and results shift as DateTimeOffset.Now moves.
 */
using System;

namespace Core.Extensions
{
    public static class DateTimeOffsetExtension
    {
        public static string ToMesAno(this DateTimeOffset data)
        {
            // Only the Year fields are compared, so dates in any other year, including next year,
            // also show the year.
            return data.Year == DateTimeOffset.Now.Year ? data.ToString("MMMM") : data.ToString("MMMM yyyy");
        }

        public static string ToTimeline(this DateTimeOffset data)
        {

            // Now is read once, so every comparison below uses the same instant.
            var agora = DateTimeOffset.Now;
            // The last seven days keep their labels across a change of month or year.
            var recente = data.Date >= agora.AddDays(-6).Date && data.Date <= agora.Date;

            // Example with now on the 10th: the 10th gives the time, the 9th gives "Ontem", the
            // 4th to 8th give a weekday name, and the 3rd or earlier gives "dd MMM". With now on
            // the 2nd, a date five days back in the previous month still shows its weekday,
            // because of the recent flag.
            if (data.Year == agora.Year || recente)
            {
                if (data.Month == agora.Month || recente)
                {
                    // Comparing only the day number is enough here. The outer checks guarantee
                    // either the same month and year or a date within the last seven days, and in
                    // both cases only today can share today's day number.
                    if (data.Day == agora.Day)
                    {
                        return data.ToString("HH:mm");
                    }
                    else if (data.Day == agora.AddDays(-1).Day)
                    {
                        return "Ontem";
                    }
                    else
                    {
                        var semana = string.Empty;
                        switch (data.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                semana = "Domingo";
                                break;
                            case DayOfWeek.Monday:
                                semana = "Segunda";
                                break;
                            case DayOfWeek.Tuesday:
                                semana = "Terça";
                                break;
                            case DayOfWeek.Wednesday:
                                semana = "Quarta";
                                break;
                            case DayOfWeek.Thursday:
                                semana = "Quinta";
                                break;
                            case DayOfWeek.Friday:
                                semana = "Sexta";
                                break;
                            case DayOfWeek.Saturday:
                                semana = "Sábado";
                                break;
                        }
                        // Unlike the recent flag, this window stops two days back, so a same-month
                        // date older than six days, or a later date, falls to "dd MMM".
                        if (data.Date >= agora.AddDays(-6).Date && data.Date <= agora.AddDays(-2).Date)
                            return semana;
                        else
                            return data.ToString("dd MMM");
                    }
                }
                else
                {
                    // Same year, different month, older than a week: day and abbreviated month
                    // without the year.
                    return data.ToString("dd MMM");
                }
            }
            else
            {
                return data.ToString("dd MMM yyyy");
            }
        }

        /// <summary>
        /// Follows the same path as ToTimeline, except that today yields "Hoje" instead of the
        /// time.
        /// </summary>
        public static string ToChat(this DateTimeOffset data)
        {

            var agora = DateTimeOffset.Now;
            // The last seven days keep their labels across a change of month or year.
            var recente = data.Date >= agora.AddDays(-6).Date && data.Date <= agora.Date;

            if (data.Year == agora.Year || recente)
            {
                if (data.Month == agora.Month || recente)
                {
                    if (data.Day == agora.Day)
                    {
                        return "Hoje";
                    }
                    else if (data.Day == agora.AddDays(-1).Day)
                    {
                        return "Ontem";
                    }
                    else
                    {
                        var semana = string.Empty;
                        switch (data.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                semana = "Domingo";
                            break;
                            case DayOfWeek.Monday:
                                semana = "Segunda";
                            break;
                            case DayOfWeek.Tuesday:
                                semana = "Terça";
                            break;
                            case DayOfWeek.Wednesday:
                                semana = "Quarta";
                            break;
                            case DayOfWeek.Thursday:
                                semana = "Quinta";
                            break;
                            case DayOfWeek.Friday:
                                semana = "Sexta";
                            break;
                            case DayOfWeek.Saturday:
                                semana = "Sábado";
                            break;
                        }
                        if (data.Date >= agora.AddDays(-6).Date && data.Date <= agora.AddDays(-2).Date)
                            return semana;
                        else
                            return data.ToString("dd MMM");
                    }
                }
                else
                {
                    return data.ToString("dd MMM");
                }
            }
            else
            {
                return data.ToString("dd MMM yyyy");
            }
        }

        public static DateTimeOffset GetFirstTimeOfDate(this DateTimeOffset dateTime)
        {
            // Midnight at the start of the same calendar day, keeping the offset, so the value is
            // not moved to another zone.
            return new DateTimeOffset(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, dateTime.Offset);
        }

        public static DateTimeOffset GetLastTimeOfDate(this DateTimeOffset dateTime)
        {
            // Seconds precision only: the result is 23:59:59.000, so an instant later in that
            // final second compares greater than it.
            return new DateTimeOffset(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59, dateTime.Offset);
        }
    }
}
