/*
 * Static date helpers, several usable as extensions: Unix millisecond timestamps, counting a
 * weekday in a range, culture-based month and day names, converting UTC to a fixed offset, week
 * and fortnight starts, greetings by hour, month boundaries, Easter Sunday, relative-time phrases
 * and unit-based date differences. Text comes either from the current culture's formatting or from
 * Res.Texto resource strings. Some methods build on others: the month helpers feed the
 * previous-month range, the date overload of the week start calls the week-number overload, and
 * the "ago" phrase wraps the lapse description.
 */
using System.Globalization;
using PribeBex.Base.Tipos;

namespace PribeBex.Base.Utils;

public static class Fechas
{
    /// <summary>
    /// Devuelve el valor UNIX de la fecha
    /// </summary>
    /// <param name="dateTime">Fecha a convertir</param>
    /// <returns></returns>
    public static long ToUnixTimeMilliSeconds(this DateTime dateTime)
    {
        // ToUniversalTime treats Unspecified values as local time, so only Utc-kind input is used
        // unchanged; the resulting offset is zero.
        DateTimeOffset dateTimeOffset = new(dateTime.ToUniversalTime());
        return dateTimeOffset.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Counts dates on the given weekday from start to end, both ends included: each full week adds
    /// one, and the leftover days add one more when they reach back from end to that weekday.
    /// Example: a Monday to the following Sunday, day Monday: 0 weeks, 6 days left, adjust -1 + 7 =
    /// 6, so the result is 1.
    /// </summary>
    public static int ContarDiaDeSemana(DayOfWeek day, DateTime start, DateTime end)
    {
        var diff = end - start;
        int result = (int)(Math.Floor(diff.TotalDays / 7));
        int remainingDays = (int)(diff.TotalDays % 7);
        int adjust = (int)end.DayOfWeek - (int)day;
        if (adjust < 0)
            adjust += 7;
        if (remainingDays >= adjust)
            result++;
        return result;
    }

    public static string NombreDeMes(int mes)
    {
        // The year and day are fixed so only mes affects the text, which comes from the current
        // culture; a month outside 1–12 makes the DateTime constructor throw.
        return new DateTime(2020, mes, 1).ToString("MMMM");
    }

    public static string NombreDeDiaDeSemana(DateTime fecha, bool abreviado = true)
    {
        string formato = abreviado ? "ddd" : "dddd";
        return fecha.ToString(formato);
    }

    public static List<string> NombresDiasSemana(bool abreviado = true)
    {
        List<string> result = [];

        DateTime fechaInicio = new DateTime(2023, 3, 27); // Lunes 27 de marzo de 2023

        string formato = abreviado ? "ddd" : "dddd";

        for (int i = 0; i < 7; i++)
        {
            // Removes periods that some cultures put in abbreviated names, so the list holds bare
            // names in Monday-to-Sunday order.
            string nombreDia = fechaInicio.AddDays(i).ToString(formato).Replace(".", null);
            result.Add(nombreDia);
        }

        return result;
    }

    /// <summary>
    /// The int is read as minutes, so -360 gives a -06:00 offset.
    /// </summary>
    public static DateTimeOffset FechaOffset(DateTime FechaUtc, int MinutosUTCOffset)
    {
        return FechaOffset(FechaUtc, new TimeSpan(0, MinutosUTCOffset, 0));
    }

    public static DateTimeOffset FechaOffset(DateTime FechaUtc, TimeSpan UTCOffset)
    {
        // Shifts the UTC instant to the wall-clock time at the offset, so 15:00 UTC with -06:00
        // becomes 09:00. Marking it Unspecified lets DateTimeOffset accept a non-zero offset,
        // which it rejects for Utc-kind values.
        var newDate = FechaUtc.Add(UTCOffset);
        DateTime specialDate = DateTime.SpecifyKind(newDate, DateTimeKind.Unspecified);
        return new DateTimeOffset(specialDate, UTCOffset);
    }

    /// <summary>
    /// Week number in the current culture's calendar, with weeks starting Monday and week 1 being
    /// the first full Monday-to-Sunday week; earlier days count in the previous year's last week.
    /// </summary>
    public static int SemanaLunesDelAnno(DateTime Fecha)
    {
        CultureInfo CI = CultureInfo.CurrentCulture;
        Calendar cal = CI.Calendar;
        CalendarWeekRule cwr = CalendarWeekRule.FirstFullWeek;
        DayOfWeek fow = DayOfWeek.Monday;
        return cal.GetWeekOfYear(Fecha, cwr, fow);
    }

    // Use this when week of year comes from some (reporting) source usually Sql Server
    // Use this in all scenarios where you need to know the first date of the current week
    public static DateTime PrimeraFechaDeSemana(DateTime fechaReferencia)
    {
        CultureInfo CI = CultureInfo.CurrentCulture;
        Calendar cal = CI.Calendar;
        // Uses four-day-week numbering so that the week-number overload, which finds week 1
        // through the first Thursday, receives a matching number.
        int currentWeekNumber = cal.GetWeekOfYear(fechaReferencia,
            CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        // January dates numbered 52 or 53 belong to the previous year's last week, so that year is
        // passed; a Saturday January 1 is week 52 and maps to the Monday five days earlier.
        return PrimeraFechaDeSemana(currentWeekNumber, fechaReferencia.Month == 1 && currentWeekNumber >= 52 ? fechaReferencia.Year - 1 : fechaReferencia.Year);
    }

    // Devuelve el día 1 o el día 16 del mes según la quincena de la fecha de referencia
    public static DateTime PrimeraFechaDeQuincena(DateTime fechaReferencia)
    {
        // Days 16 onward start at the 16th, days 1–15 at the 1st; the time of day is dropped.
        if (fechaReferencia.Day > 15)
            return new DateTime(fechaReferencia.Year, fechaReferencia.Month, 16);
        else
            return PrimeroDelMesActual(fechaReferencia);
    }

    /// <summary>
    /// Use this when week of year comes from some (reporting) source usually Sql Server in other cases as convenience overload when you need first date of the week referring to some year
    /// from the week of the year, calculates the first date of the week
    /// </summary>
    /// <param name="weekOfYear">number of the week in the year (1, 2,...52/53)</param>
    /// <param name="year">the year</param>
    /// <returns>first date of the given week in the given year</returns>
    public static DateTime PrimeraFechaDeSemana(int weekOfYear, int year)
    {
        // Takes January 1 and the Thursday of its week counted Sunday to Saturday (Sunday is 0); a
        // Saturday January 1 gives offset -2, the Thursday before it.
        DateTime some = new DateTime(year, 1, 1);
        // Get jan 1st of the year
        int daysOffset = (int)DayOfWeek.Thursday - (int)some.DayOfWeek;
        DateTime firstThursday = some.AddDays(daysOffset); // find the thursday of the week of the first of jan
        CultureInfo CI = CultureInfo.CurrentCulture;
        Calendar cal = CI.Calendar;
        int firstWeek = cal.GetWeekOfYear(firstThursday,
            CalendarWeekRule
                .FirstFourDayWeek, DayOfWeek.Monday); // how to get first date of [the] FourDayWeek

        int week = weekOfYear;
        // If that Thursday is already in week 1, week 1 starts three days before it and the count
        // is reduced by one; otherwise the Thursday is the previous year's last week and the
        // target lies weekOfYear weeks after it. Example: Thursday January 4 in week 1 maps week 1
        // to Monday January 1; a Thursday on December 30 in week 52 maps week 1 to December 30 + 7
        // - 3 = Monday January 3.
        if (firstWeek <= 1)
        {
            week -= 1;
        }
        return firstThursday.AddDays(week * 7).AddDays(-3);
    }

    public static string Saludo(DateTime? Fecha)
    {
        if (Fecha != null)
        {
            var horaFecha = Fecha.Value.Hour;
            // Hours 19–23 and 0–3 give the night greeting, 12–18 the afternoon one, 4–11 the
            // morning one; a null date gives the general greeting.
            if (horaFecha >= 19)
            {
                return Res.Texto.BuenasNoches;
            }
            else if (horaFecha >= 12)
            {
                return Res.Texto.BuenasTardes;
            }
            else if (horaFecha >= 4)
            {
                return Res.Texto.BuenosDias;
            }
            else
            {
                return Res.Texto.BuenasNoches;
            }
        }
        else
        {
            return Res.Texto.BuenDia;
        }
    }

    public static DateTime QuitarHora(this DateTime fecha)
    {
        return fecha.Date;
    }

    public static DateTime UltimoDelMesAnterior(DateTime fecha)
    {
        // The day before the 1st, so 15 March of a leap year gives 29 February; the time of day is
        // dropped.
        return PrimeroDelMesActual(fecha).AddDays(-1);
    }
    public static DateTime PrimeroDelMesActual(DateTime fecha)
    {
        return new DateTime(fecha.Year, fecha.Month, 1);
    }
    public static RangoFechas RangoMesAnterior(DateTime fecha)
    {
        return new RangoFechas(Fechas.UltimoDelMesAnterior(fecha));
    }

    /// <summary>
    /// Timestamp en UTC
    /// </summary>
    /// <returns>Timestamp actual de UTC</returns>
    public static long FechaTSUTC()
    {
        // Milliseconds since the Unix epoch, with the double rounded to a long by Convert.ToInt64.
        return Convert.ToInt64(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds);
    }

    /// <summary>
    /// Returns the date of Easter Sunday for the given Gregorian year.
    /// Higher numbered years are supported, but accuracy will begin to 
    /// rapidly decline in the year 14377.
    /// </summary>
    /// <param name="Year">Any year from 1583 to 13482 inclusive.</param>
    /// <returns>A DateTime object with the date of Easter Sunday.</returns>
    /// <remarks>This is the Meeus/Jones/Butcher algorithm for the Gregorian calendar.</remarks>
    public static DateTime GetEasterDate(int Year)
    {
        // Years before 1583 throw. Example, Year 2024: n 10, c 20, e 4, L 5, h 0, so m is 3 and r
        // is 30, giving day 31 of month 3.
        if (Year < 1583)
            throw new ArgumentOutOfRangeException();

        int n = Year % 19; // The "Golden Number" less 1
        int c = Year / 100; // The century number
        int u = Year % 100; // The year in the century

        int s = c / 4; // leap year correction factor
        int t = c % 4; // Another leap year correction factor

        int p = (c + 8) / 25; // Another century based correction factor
        int q = (c - p + 1) / 3; // Yet another century base correction factor

        int e = ((19 * n) + c - s - q + 15) % 30; // Offset of the the calculated full moon from March 21
        int b = u / 4; // another leap year related correction value
        int d = u % 4; // yet another leap year related correction value

        int L = (32 + (2 * t) + (2 * b) - e - d) % 7; // the offset of Easter Sunday from the first Sunday of April

        int h = (n + (11 * e) + (22 * L)) / 451; // Another weird correction value
        int m = (e + L - (7 * h) + 114) / 31; //  Possibly the month of Easter
        int r = (e + L - (7 * h) + 114) % 31; //  one lower than the day of Easter

        // If the value of m is 3 then Easter is in March, otherwise Easter is in April.
        return new DateTime(Year, m, r + 1).Date; // Gregorian Easter Date
    }

    /// <summary>
    /// Picks the phrase from total seconds but fills in the count from a component: under 60 s
    /// seconds, under 1 h minutes, under 2 h the fixed one-hour text, under a day ts.Hours, under 2
    /// days one day, under 30 days ts.Days, under 360 days Days/30 months, otherwise Days/365
    /// years. Example: 45 days gives 1 month, so the singular text.
    /// </summary>
    public static string DescripcionLapso(TimeSpan ts)
    {
        double delta = ts.TotalSeconds;

        if (delta < 1 * 60)
        {
            if (ts.Seconds == 1)
                return Res.Texto.FechaHaceTiempo1Segundo;
            else
                return string.Format(Res.Texto.FechaHaceTiempoSegundos, ts.Seconds);
        }
        if (delta < 60 * 60)
        {
            if (ts.Minutes == 1)
                return Res.Texto.FechaHaceTiempo1Minuto;
            else
                return string.Format(Res.Texto.FechaHaceTiempoMinutos, ts.Minutes);
        }
        if (delta < 120 * 60)
            return Res.Texto.FechaHaceTiempo1Hora;
        if (delta < 1 * 24 * 60 * 60)
            return string.Format(Res.Texto.FechaHaceTiempoHoras, ts.Hours);
        if (delta < 2 * 24 * 60 * 60)
            return Res.Texto.FechaHaceTiempo1Dia;
        if (delta < 30 * 24 * 60 * 60)
            return string.Format(Res.Texto.FechaHaceTiempoDias, ts.Days);
        if (delta < 12 * 30 * 24 * 60 * 60)
        {
            int months = Convert.ToInt32(Math.Floor((double)ts.Days / 30));
            if (months > 1)
                return string.Format(Res.Texto.FechaHaceTiempoMeses, months);
            else
                return Res.Texto.FechaHaceTiempo1Mes;
        }
        else
        {
            int years = Convert.ToInt32(Math.Floor((double)ts.Days / 365));
            if (years > 1)
                return string.Format(Res.Texto.FechaHaceTiempoAnnos, years);
            else
                return Res.Texto.FechaHaceTiempo1Anno;
        }
    }

    /// <summary>
    /// https://stackoverflow.com/questions/6809804/datetime-does-not-equal-datetime-when-loaded
    /// </summary>
    public static DateTime QuitarMilisegundos(DateTime dateTime)
    {
        // Need it as DateTime for comparing. Too low/high values cause overflow so skip those.
        if (dateTime == DateTime.MinValue || dateTime == DateTime.MaxValue)
        {
            return dateTime;
        }
        else
        {
            // Removes the ticks below a whole second, so 10:00:00.750 becomes 10:00:00; AddTicks
            // keeps the Kind.
            return dateTime.AddTicks(-(dateTime.Ticks % TimeSpan.TicksPerSecond));
        }
    }

    public static string FechaTextoHaceTiempo(DateTime value, DateTime? fechaHoy)
    {
        if (!fechaHoy.HasValue)
        {
            // A null reference date means now, in local time.
            fechaHoy = DateTime.Now;
        }
        TimeSpan ts = fechaHoy.Value.Subtract(value);
        return string.Format(Res.Texto.FechaHaceTiempo, Fechas.DescripcionLapso(ts));
    }

    public static string FechaEstiloChat(DateTime value, DateTime? fechaHoy)
    {
        if (!fechaHoy.HasValue)
        {
            fechaHoy = DateTime.Now;
        }

        string formato = null;

        // A date on the same calendar day as the reference shows only the 12-hour time; any other
        // day adds the day and abbreviated month, formatted with the current culture.
        if (value.Year == fechaHoy.Value.Year
            && value.Month == fechaHoy.Value.Month
            && value.Day == fechaHoy.Value.Day)
        {
            formato = "{0:hh:mm tt}";
        }
        else
        {
            formato = "{0:dd-MMM hh:mm tt}";
        }

        return string.Format(formato, value);
    }

    public static string NombreDiaSemana(DayOfWeek DiaSemana)
    {
        switch (DiaSemana)
        {
            case DayOfWeek.Monday:
                return Res.Texto.DiaSemanaLunes;
            case DayOfWeek.Tuesday:
                return Res.Texto.DiaSemanaMartes;
            case DayOfWeek.Wednesday:
                return Res.Texto.DiaSemanaMiercoles;
            case DayOfWeek.Thursday:
                return Res.Texto.DiaSemanaJueves;
            case DayOfWeek.Friday:
                return Res.Texto.DiaSemanaViernes;
            case DayOfWeek.Saturday:
                return Res.Texto.DiaSemanaSabado;
            case DayOfWeek.Sunday:
                return Res.Texto.DiaSemanaDomingo;
            default:
                // Reached only for values outside the seven named days.
                return null;
        }
    }

    public static bool IsDate(object expression)
    {
        // Any object is judged by its ToString text parsed with the current culture, so the same
        // value can pass or fail under different cultures.
        if (expression == null)
        {
            return false;
        }

        // Let the user know if we can make a date out of their input.
        return DateTime.TryParse(expression.ToString(), out _);
    }

    public static int DateDiff(DateInterval intervalType, DateTime dateOne, DateTime dateTwo)
    {
        switch (intervalType)
        {
            case DateInterval.Day:
            case DateInterval.DayOfYear:
                // Day and DayOfYear both return whole elapsed days truncated toward zero: 36 hours
                // gives 1, and a reversed pair gives a negative count.
                TimeSpan spanForDays = dateTwo - dateOne;
                return (int)spanForDays.TotalDays;
            case DateInterval.Hour:
                TimeSpan spanForHours = dateTwo - dateOne;
                return (int)spanForHours.TotalHours;
            case DateInterval.Minute:
                TimeSpan spanForMinutes = dateTwo - dateOne;
                return (int)spanForMinutes.TotalMinutes;
            case DateInterval.Month:
                // Counts month boundaries, not elapsed time: the 31st of one month to the 1st of
                // the next gives 1.
                return ((dateTwo.Year - dateOne.Year) * 12) + (dateTwo.Month - dateOne.Month);
            case DateInterval.Quarter:
                // A month's quarter is Ceiling(month / 3), so March gives 1 and April 2; the
                // result counts quarter boundaries crossed.
                int dateOneQuarter = (int)Math.Ceiling(dateOne.Month / 3.0);
                int dateTwoQuarter = (int)Math.Ceiling(dateTwo.Month / 3.0);
                return (4 * (dateTwo.Year - dateOne.Year)) + dateTwoQuarter - dateOneQuarter;
            case DateInterval.Second:
                TimeSpan spanForSeconds = dateTwo - dateOne;
                return (int)spanForSeconds.TotalSeconds;
            case DateInterval.Weekday:
                TimeSpan spanForWeekdays = dateTwo - dateOne;
                // Whole seven-day periods in the span, so 20 days gives 2.
                return (int)(spanForWeekdays.TotalDays / 7.0);
            case DateInterval.WeekOfYear:
                DateTime dateOneModified = dateOne;
                DateTime dateTwoModified = dateTwo;

                // Both dates move back to the culture's first day of the week so that the division
                // counts week boundaries; with Sunday first, a Saturday to the next Sunday gives
                // 1.
                while (dateTwoModified.DayOfWeek != System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek)
                {
                    dateTwoModified = dateTwoModified.AddDays(-1);
                }

                while (dateOneModified.DayOfWeek != System.Globalization.DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek)
                {
                    dateOneModified = dateOneModified.AddDays(-1);
                }

                TimeSpan spanForWeekOfYear = dateTwoModified - dateOneModified;
                return (int)(spanForWeekOfYear.TotalDays / 7.0);
            case DateInterval.Year:
                // Only the year numbers are compared, so 31 December to the next 1 January gives
                // 1.
                return dateTwo.Year - dateOne.Year;
            default:
                // Reached only for values outside the declared members.
                return 0;
        }
    }

    /// <summary>
    /// Selects the unit DateDiff counts in.
    /// </summary>
    public enum DateInterval
    {
        Day,
        DayOfYear,
        Hour,
        Minute,
        Month,
        Quarter,
        Second,
        Weekday,
        WeekOfYear,
        Year
    }
}
