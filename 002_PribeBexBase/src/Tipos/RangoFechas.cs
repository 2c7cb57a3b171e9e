/*
 * Represents a span between Desde and Hasta, held in inherited fields, and adds construction,
 * classification, navigation and description. Constructors build explicit spans (put in order),
 * whole months or half months. GetRangoFechasSegunIntervaloConNombre builds week, month or year
 * spans from names held in Texto. The Es* checks classify the span, DescripcionPeriodo takes its
 * text from the first check that matches, and SiguienteRango and RangoAnterior step to adjacent
 * spans of the same kind. PreferirIntervaloMes, set whenever the EstablecerMes override runs,
 * makes navigation and shifting move month by month.
 */
using PribeBex.Prime.Models;
using System;
using System.Text.Json.Serialization;
using PribeBex.Base.Res;
using PribeBex.Base.Utils;

namespace PribeBex.Base.Tipos;

/// <summary>
/// Una vez recibido, si se cambia el offset el resultado de las propiedades Desde y Hasta será el
/// resultado de haber considerado ese offset
/// </summary>
public class RangoFechas : RangoFechasModel
{
    public RangoFechasModel GetRangoFechasModel()
    {
        return this;
    }

    #region Constructores
    /// <summary>
    /// Defaults to the whole current month, through the month constructor.
    /// </summary>
    public RangoFechas()
        : this(DateTime.Today)
    { }

    /// <summary>
    /// The name is matched by prefix, ignoring case, against the week, month and year texts. An
    /// unmatched name gives the single day fechaHoy plus desplazar days. For named kinds, desplazar
    /// shifts by whole periods, so a month name with -1 gives the previous month from its 1st to
    /// its last day. With hastaHoy, an end before today is moved up to today.
    /// </summary>
    public static RangoFechas GetRangoFechasSegunIntervaloConNombre(DateTime fechaHoy, string nombreIntervalo, int desplazar, bool hastaHoy)
    {
        DateTime fechaHoyDate = fechaHoy.Date;
        bool esSemana = nombreIntervalo.StartsWith(Texto.IntervaloFechaSemana, StringComparison.InvariantCultureIgnoreCase);
        bool esMes = nombreIntervalo.StartsWith(Texto.IntervaloFechaMes, StringComparison.InvariantCultureIgnoreCase);
        bool esAnno = nombreIntervalo.StartsWith(Texto.IntervaloFechaAnno, StringComparison.InvariantCultureIgnoreCase);
        DateTime Desde = fechaHoyDate;
        Desde = Desde.AddDays(desplazar);
        DateTime Hasta = Desde;
        // The checks run year, then month, then week, so a name matching several prefixes takes
        // the last kind that matches.
        if (esAnno)
        {
            Desde = new DateTime(fechaHoyDate.Year, 1, 1);
            Desde = Desde.AddYears(desplazar);
            Hasta = Desde.AddYears(1).AddDays(-1);
        }
        if (esMes)
        {
            Desde = new DateTime(fechaHoyDate.Year, fechaHoyDate.Month, 1);
            Desde = Desde.AddMonths(desplazar);
            Hasta = Desde.AddMonths(1).AddDays(-1);
        }
        if (esSemana)
        {
            Desde = Utils.Fechas.PrimeraFechaDeSemana(fechaHoyDate);
            Desde = Desde.AddDays(desplazar * 7);
            Hasta = Desde.AddDays(6);
        }
        if (hastaHoy)
        {
            if (Hasta < fechaHoyDate)
            {
                Hasta = fechaHoyDate;
            }
        }
        return new RangoFechas(Desde, Hasta, false);
    }

    /// <summary>
    ///     Este constructor está repetido por razones de serialización
    /// </summary>
    public RangoFechas(DateTime desde, DateTime hasta, bool sinHora = false)
    {
        _sinHora = sinHora;
        _desde = desde;
        _hasta = hasta;
        // Reversed arguments are swapped, so (day 10, day 1) becomes day 1 to day 10.
        if (_desde > _hasta)
        {
            DateTime t = _hasta;
            _hasta = _desde;
            _desde = t;
        }
    }

    public RangoFechas(DateTime fechaMes)
    {
        // The overriding EstablecerMes runs, so month ranges start with PreferirIntervaloMes true.
        _sinHora = true;
        EstablecerMes(fechaMes);
    }

    public RangoFechas(DateTime fechaMes, Quincena quincena) :
        this(fechaMes)
    {
        // The halves are cut from the month set by the chained constructor. The first keeps Desde
        // and ends 14 days later, so it runs from day 1 to day 15 when the month starts on day 1.
        // The second moves only Desde ahead by 15 days. Any other value leaves the whole month.
        // PreferirIntervaloMes stays true, so stepping from a half returns a whole month.
        switch (quincena)
        {
            case Quincena.PrimeraQuincena:
                _hasta = _desde.AddDays(14);
                break;
            case Quincena.SegundaQuincena:
                _desde = base.Desde.AddDays(15);
                break;
        }
    }

    public TimeSpan UtcOffset { get; set; } = new TimeSpan(0);

    /// <summary>
    /// Write-only shortcut: 90 sets UtcOffset to one hour thirty minutes.
    /// </summary>
    public int MinutosUtcOffset
    {
        set
        {
            UtcOffset = new TimeSpan(0, value, 0);
        }
    }

    public bool PreferirIntervaloMes { get; set; }
    #endregion
    [JsonIgnore]
    public DateTime PrimerDiaDelMes
    {
        get { return new DateTime(base.Desde.Year, base.Desde.Month, 1); }
    }

    [JsonIgnore]
    public DateTime DesdeMenos1
    {
        get { return base.Desde.AddDays(-1); }
    }

    /// <summary>
    /// Clamps both ends to fechaHoy, so a range lying wholly in the future collapses to that single
    /// instant.
    /// </summary>
    public void QuitarFuturo(DateTime fechaHoy)
    {
        if (base.Desde > fechaHoy) { base.Desde = fechaHoy; }
        if (base.Hasta > fechaHoy) { base.Hasta = fechaHoy; }
    }

    [JsonIgnore]
    public string DescripcionPeriodo
    {
        get
        {
            // Single day compares full DateTime values, so the same date with different times is
            // not a single day. The first matching check picks the text, and anything unclassified
            // falls to the generic from-to text.
            if (_desde == _hasta)
            {
                return String.Format(Texto.PeriodoRangoFechaDia, _desde);
            }
            else if (EsTodaUnaSemana())
            {
                return String.Format(Texto.PeriodoSemana, _desde, _hasta);
            }
            else if (EsTodoUnMes())
            {
                return String.Format(Texto.PeriodoRangoFechaMes, _desde);
            }
            else if (EsQuincena())
            {
                if (NumeroQuincena() == Quincena.PrimeraQuincena)
                {
                    return String.Format(Texto.Quincena1, _desde);
                }
                else
                {
                    return String.Format(Texto.Quincena2, _desde);
                }
            }
            else if (EsTodoUnAnno())
            {
                return String.Format(Texto.PeriodoRangoFechaAnno, _desde.Year);
            }
            else
            {
                return String.Format(Texto.PeriodoRangoFecha, _desde, _hasta);
            }
        }
    }

    [JsonIgnore]
    /// <summary>
    /// Devuelve la cantidad de días que existen ene le rango, como en ambas fechas cuenta
    /// realmente se va a 1 después de Hasta
    /// </summary>
    public int TotalDias
    {
        get
        {
            // Only whole days of the difference count, so day 1 00:00 to day 10 23:59 gives 9 + 1
            // = 10.
            return ((TimeSpan)_hasta.Subtract(_desde)).Days + 1;
        }
    }

    [JsonIgnore]
    public int TotalMeses
    {
        get
        {
            // Counts the calendar months touched, both ends included: November to February of the
            // next year gives 12 + (2 − 10) = 4.
            return ((_hasta.Year - _desde.Year) * 12) + (_hasta.Month - (_desde.Month - 1));
        }
    }

    [JsonIgnore]
    public TimeSpan Intervalo
    {
        get
        {
            return base.Hasta.Subtract(base.Desde);
        }
    }

    public RangoFechas Rango
    {
        set
        {
            // A null value is ignored; otherwise both ends are copied through the base properties.
            if (value != null)
            {
                base.Desde = value.Desde;
                base.Hasta = value.Hasta;
            }
        }
    }

    [JsonIgnore]
    public string DescripcionHoras
    {
        get
        {
            // The same calendar day shows the date once with both times; otherwise both full
            // date-times are shown.
            if (MismoDia)
            {
                return string.Format("{0:dd/MMM/yyyy} {0:HH:mm:ss} a {1:HH:mm:ss}", base.Desde, base.Hasta);
            }
            else
            {
                return string.Format("Del {0:dd/MMM/yyyy} {0:HH:mm:ss} al {1:dd/MMM/yyyy} {1:HH:mm:ss}", base.Desde, base.Hasta);
            }
        }
    }

    [JsonIgnore]
    public bool MismoDia
    {
        get
        {
            if (base.Desde.Year == base.Hasta.Year)
            {
                if (base.Desde.Month == base.Hasta.Month)
                {
                    return (base.Desde.Day == base.Hasta.Day);
                }
            }
            return false;
        }
    }


    public static TimeSpan HorasDecimalATimeSpan(decimal HoraDecimal)
    {
        // Whole hours are the integer part, and the fraction becomes minutes rounded by
        // Convert.ToInt32: 7.25 gives 7:15 and 1.5 gives 1:30.
        int Horas = Convert.ToInt32(Math.Truncate(HoraDecimal));
        int Minutos = Convert.ToInt32(((HoraDecimal % 1) * 60));
        return new TimeSpan(Horas, Minutos, 0);
    }


    /// <summary>
    /// Returns how many days short of 30 February falls when the range's latest month end lies in
    /// February: 2 for a 28th, 1 for a 29th, otherwise 0.
    /// </summary>
    public int DiferenciaDiasQuincenaFebrero()
    {
        DateTime? UltimoDiaDelMes = DiaUltimoDeMesDentroDelPeriodo();
        if (UltimoDiaDelMes != null)
        {
            if (UltimoDiaDelMes.Value.Month == 2)
            {
                return 30 - UltimoDiaDelMes.Value.Day;
            }
        }
        return 0;
    }

    public DateTime? DiaUltimoDeMesDentroDelPeriodo()
    {
        // Walks back one day at a time from Hasta's calendar date to Desde and returns the first
        // day whose next day is a 1st. That is the latest month end inside the range, or null when
        // there is none.
        for (DateTime t = new DateTime(_hasta.Year, _hasta.Month, _hasta.Day); t >= base.Desde; t = t.AddDays(-1))
        {
            if (t.AddDays(1).Day == 1)
            {
                return t;
            }
        }
        return null;
    }


    public void LeerValorDesdeRango(RangoFechas otro)
    {
        // Writes the fields directly, unlike the Rango setter; null is ignored.
        if (otro != null)
        {
            _desde = otro.Desde;
            _hasta = otro.Hasta;
        }
    }

    /// <summary>
    /// Retorna si el rango contiene uno o más finales de mes, por ejemplo cuando se
    /// cobra por apartamento a fin de mes,  por lo tanto si en un rango están varios días del mes
    /// debo tomar en cuenta que debe aparecer más de una vez
    /// </summary>
    /// <returns></returns>
    public bool ContieneFinDeMes()
    {
        return DiaUltimoDeMesDentroDelPeriodo() != null;
    }

    public bool FechaEstaDentroDelRango(DateTime Fecha)
    {
        // Desde is inclusive and HastaMas1 is exclusive.
        return ((Fecha >= base.Desde) && (Fecha < base.HastaMas1));
    }

    public void CorrerIntervaloSegunFechaFinal(DateTime FechaFinal)
    {
        // Only a date outside the range moves it. Month mode jumps to the month of FechaFinal;
        // otherwise the span keeps its length and ends on FechaFinal's date without its time.
        if (!FechaEstaDentroDelRango(FechaFinal))
        {
            if (PreferirIntervaloMes)
            {
                EstablecerMes(FechaFinal);
            }
            else
            {
                TimeSpan IntervaloOriginal = Intervalo;
                _hasta = FechaFinal.QuitarHora();
                _desde = base.Hasta.Subtract(IntervaloOriginal);
            }
        }
    }

    private bool EsTodoUnAnno()
    {
        if (base.Desde.Year == base.Hasta.Year)
        {
            if (base.Desde.Month == 1)
            {
                if (base.Hasta.Month == 12)
                {
                    if (base.Desde.Day == 1)
                    {
                        return (base.Hasta.Day == 31);
                    }
                }
            }
        }
        return false;
    }

    public bool EsTodaUnaSemana()
    {
        return TotalDias == 7 && _desde.DayOfWeek == DayOfWeek.Monday && _hasta.DayOfWeek == DayOfWeek.Sunday;
    }

    public bool EsTodoUnMes()
    {
        // A whole month starts on day 1, has HastaMas1 on a 1st, and keeps both ends in the same
        // month and year.
        return _desde.Day == 1 &&
               base.HastaMas1.Day == 1 &&
               _desde.Year == _hasta.Year &&
               _desde.Month == _hasta.Month;
    }

    public bool EsQuincena()
    {
        bool Retorno = false;
        // The first half runs from day 1 to day 15. The second runs from day 16 to the month end,
        // which is recognized by HastaMas1 landing on a 1st.
        if (_desde.Month == _hasta.Month && _desde.Year == _hasta.Year)
        {
            if (_desde.Day == 1 && _hasta.Day == 15)
            {
                Retorno = true;
            }
            else if (_desde.Day == 16 && base.HastaMas1.Day == 1)
            {
                Retorno = true;
            }
        }
        return Retorno;
    }

    public Quincena NumeroQuincena()
    {
        Quincena Retorno;
        if (EsQuincena())
        {
            if (_desde.Day == 1)
            {
                Retorno = Quincena.PrimeraQuincena;
            }
            else
            {
                Retorno = Quincena.SegundaQuincena;
            }
        }
        else
        {
            Retorno = Quincena.NoDefinido;
        }
        return Retorno;
    }

    /// <summary>
    /// Retorna el número de la semana del año, es un cálculo que pasa a Semana
    /// </summary>
    /// <returns></returns>
    public int NumeroSemanaLunes()
    {
        return PribeBex.Base.Utils.Fechas.SemanaLunesDelAnno(_desde);
    }

    public override void EstablecerMes(DateTime Fecha)
    {
        // Every month set through this override, including by the constructors, switches the range
        // to stepping by months.
        base.EstablecerMes(Fecha);
        PreferirIntervaloMes = true;
    }

    public void EstablecerDia(DateTime Dia)
    {
        // Both ends take Dia as given, time included.
        _sinHora = true;
        _desde = Dia;
        _hasta = Dia;
    }


    public RangoFechas SiguienteRango()
    {
        // A whole month or month preference steps by one month from Desde and carries the
        // preference along. Date-only ranges restart at HastaMas1 and keep Intervalo. Ranges with
        // times start one second after Hasta.
        if (EsTodoUnMes() | PreferirIntervaloMes)
        {
            return new RangoFechas(base.Desde.AddMonths(1)) { PreferirIntervaloMes = PreferirIntervaloMes };
        }
        else if (_sinHora)
        {
            return new RangoFechas(base.HastaMas1, base.HastaMas1.Add(Intervalo), true);
        }
        else
        {
            return new RangoFechas(base.Hasta.AddSeconds(1), base.Hasta.Add(Intervalo));
        }
    }

    public RangoFechas RangoAnterior()
    {
        if (EsTodoUnMes() | PreferirIntervaloMes)
        {
            return new RangoFechas(base.Desde.AddMonths(-1)) { PreferirIntervaloMes = PreferirIntervaloMes };
        }
        else if (_sinHora)
        {
            // Date-only ranges end the day before Desde and reach back by Intervalo, so days 11 to
            // 20 give days 1 to 10. Ranges with times end one second before Desde.
            DateTime hastaAnterior = base.Desde.AddDays(-1);
            return new RangoFechas(hastaAnterior.Subtract(Intervalo), hastaAnterior, true);
        }
        else
        {
            return new RangoFechas(base.Desde.Subtract(Intervalo), base.Desde.AddSeconds(-1));
        }
    }

    /// <summary>
    /// Cuenta el número de días que son lunes entre las pruebas
    /// </summary>
    public int NumeroLunes()
    {
        // Counts Mondays with both ends included, through NumeroDiasSemana.
        return NumeroDiasSemana(_desde, _hasta);
    }

    public static int NumeroDiasSemana(DateTime fechaDesde, DateTime fechaHasta)
    {
        DateTime Desde = new DateTime(fechaDesde.Year, fechaDesde.Month, fechaDesde.Day);
        DateTime Hasta = new DateTime(fechaHasta.Year, fechaHasta.Month, fechaHasta.Day);
        DateTime t = Desde;
        int Contador = 0;
        // Times are dropped and both ends count. The do-while checks Desde even when it is after
        // Hasta, so such input yields 0 or 1. A Monday-to-Sunday week gives 1.
        do
        {
            if (t.DayOfWeek == DayOfWeek.Monday)
            {
                Contador++;
            }
            t = t.AddDays(1);
        } while (!(t > Hasta));
        return Contador;
    }

    public override string ToString()
    {
        return this.DescripcionPeriodo;
    }

    public bool ContieneRango(RangoFechas rango)
    {
        // Both ends are inclusive, so a range equal to this one counts as contained.
        return (rango.Desde >= base.Desde & rango.Hasta <= base.Hasta);
    }

    public bool ValidoParaSql()
    {
        // Both bounds are strict comparisons with the SqlDateTime limits.
        return (base.Desde > (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue &&
                 base.HastaMas1 < (DateTime)System.Data.SqlTypes.SqlDateTime.MaxValue);
    }
}
