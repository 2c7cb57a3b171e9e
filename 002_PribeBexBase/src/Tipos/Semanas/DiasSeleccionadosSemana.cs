/*
 * Holds one selection object per weekday, each created up front so none starts null, and maps a
 * DayOfWeek or a date onto the matching property. NumeroDiasSeleccionados counts the selected
 * days, from 0 to 7. DiasDescansoSeleccionadosSemanaAnno reads and writes days through Dia.
 */
using System;

namespace PribeBex.Base.Tipos.Semanas;

public class DiasSeleccionadosSemana
{
    public DateTime? FechaDomingo { get; set; }
    public DiaSeleccionadoSemana Lunes { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Martes { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Miercoles { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Jueves { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Viernes { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Sabado { get; set; } = new DiaSeleccionadoSemana();
    public DiaSeleccionadoSemana Domingo { get; set; } = new DiaSeleccionadoSemana();

    public int NumeroDiasSeleccionados
    {
        get
        {
            // Sums Sunday through Saturday.
            return Domingo.ValorSeleccion + Lunes.ValorSeleccion +
            Martes.ValorSeleccion +
            Miercoles.ValorSeleccion +
            Jueves.ValorSeleccion +
            Viernes.ValorSeleccion +
            Sabado.ValorSeleccion;
        }
    }

    public DiaSeleccionadoSemana Dia(DayOfWeek DayOfWeek)
    {
        switch(DayOfWeek)
        {
            case DayOfWeek.Sunday:
                return Domingo;
            case DayOfWeek.Monday:
                return Lunes;
            case DayOfWeek.Tuesday:
                return Martes;
            case DayOfWeek.Wednesday:
                return Miercoles;
            case DayOfWeek.Thursday:
                return Jueves;
            case DayOfWeek.Friday:
                return Viernes;
            case DayOfWeek.Saturday:
                return Sabado;
            // Only a DayOfWeek cast from an integer outside 0 to 6 reaches this branch.
            default:
                return null;
        }
    }

    public DiaSeleccionadoSemana Dia(DateTime Fecha)
    {
        // Only the weekday is used, so any time of day maps to the same property.
        return Dia(Fecha.DayOfWeek);
    }
}
