/*
 * Tracks rest days for a year: either one weekly pattern shared by all weeks (Fijo, the default)
 * or 52 separate weeks chosen by the Monday-based week number. EstablecerValor and FechaEsDescanso
 * both go through SemanaSeleccionada. It returns null for an unknown week, so nothing is set and
 * the date reads as no rest day.
 */
using System;
using System.Collections.Generic;

namespace PribeBex.Base.Tipos.Semanas;

public class DiasDescansoSeleccionadosSemana : DiasSeleccionadosSemana
{
}

public class DiasDescansoSeleccionadosSemanaAnno : List<DiasDescansoSeleccionadosSemana>
{
    private bool _Fijo;

    public DiasDescansoSeleccionadosSemanaAnno()
    {
        Fijo = true;
    }

    public bool Fijo
    {
        get
        {
            return _Fijo;
        }
        set
        {
            _Fijo = value;
            // Changing Fijo discards every selection and rebuilds the list. The loop bound is
            // inclusive, so 0 gives one week and 51 gives 52.
            this.Clear();
            long Total = _Fijo ? 0 : 51;
            for (long i = 0; i <= Total; i++)
            {
                DiasDescansoSeleccionadosSemana dia = new DiasDescansoSeleccionadosSemana();
                this.Add(dia);
            }
        }
    }

    public DiasSeleccionadosSemana SemanaSeleccionada(int SemanaCalendarioBase1)
    {
        if (_Fijo)
        {
            return this[0];
        }
        else
        {
            // Week 1 maps to index 0; week 0 or 53 falls outside and gives null.
            SemanaCalendarioBase1--;
            if ((SemanaCalendarioBase1 >= 0 & SemanaCalendarioBase1 <= 51))
            {
                return this[SemanaCalendarioBase1];
            }
            return null;
        }
    }

    public void EstablecerValor(int SemanaCalendarioBase1, DayOfWeek Dia, bool EsDescanso = true)
    {
        DiasSeleccionadosSemana Semana = SemanaSeleccionada(SemanaCalendarioBase1);
        if (Semana != null)
        {
            DiaSeleccionadoSemana DiaSel = Semana.Dia(Dia);
            if (DiaSel != null)
            {
                DiaSel.Seleccionado = EsDescanso;
            }
        }
    }

    public bool FechaEsDescanso(DateTime Fecha)
    {
        int SemanaLunes = Utils.Fechas.SemanaLunesDelAnno(Fecha);
        DiasSeleccionadosSemana Semana = SemanaSeleccionada(SemanaLunes);
        return Semana != null && Semana.Dia(Fecha).Seleccionado;
    }
}
