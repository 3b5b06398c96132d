using System;

public class CalendarWeek
{
    public int Year;
    public int Week;

	public CalendarWeek(int year, int week)
    {
        Year = year;
        Week = week;
    }

    /// <summary>
    /// Builds "Year_Week" from the local current date, with the week padded to two digits, e.g.
    /// "2024_07".
    /// </summary>
    public static string GetCalendarWeekString()
    {
        DateTime dateTime = DateTime.Now;
        CalendarWeek calendarWeek = GetGermanCalendarWeek(dateTime);

        //String for Year_Week
        return calendarWeek.Year + (calendarWeek.Week > 9 ? "_" : "_0") + calendarWeek.Week + "";
    }

    /// <summary>
    /// compute the calendar week (in Germany)
    /// </summary>
    /// <param name="date">the date</param>
    /// <returns>the calendar week</returns>
    public static CalendarWeek GetGermanCalendarWeek(DateTime date)
    {
        // Auxiliary quantities
        double ka = Math.Floor((14 - date.Month) / 12.0);
        double ja = date.Year + 4800 - ka;
        double ma = date.Month + 12.0 * ka - 3.0;

        // 3.) Berechung des Julianischen Tages der Zieldaten
        double jtz = date.Day + Math.Floor((153.0 * ma + 2.0) / 5.0) + 365.0 * ja + Math.Floor(ja/4.0)
                     - Math.Floor(ja/100.0) + Math.Floor(ja/400.0) - 32045;

        // Shifts to the Thursday of the same week and reduces into the 4-year cycle. doy is then
        // that Thursday's day of the year, so week = floor(doy/7)+1.
        double jtjan4 = (jtz + 31741.0 - (jtz % 7.0)) % 146097.0 % 36524.0 % 1461.0;
        double x = Math.Floor(jtjan4 / 1460.0);
        double doy = (jtjan4 - x) % 365.0 + x;

        int cwnr = (int) Math.Floor(doy / 7.0) + 1;

        int year = date.Year;
        //correct year if CW is in last december week of new year
        //or first january week of last year
        if (cwnr == 1 && date.Month == 12)
        {
            year += 1;
        }
        if (cwnr >= 52 && date.Month == 1)
        {
            year -= 1;
        }
        //return calendar week
        return new CalendarWeek(year, cwnr);
    }
}
