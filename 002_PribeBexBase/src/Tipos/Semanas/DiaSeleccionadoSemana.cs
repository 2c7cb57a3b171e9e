/*
 * Holds one weekday's selected and occupied flags; ValorSeleccion turns Seleccionado into 1 or 0
 * for counting.
 */
namespace PribeBex.Base.Tipos.Semanas;

public class DiaSeleccionadoSemana
{
    public bool Seleccionado { get; set; }
    public bool Ocupado { get; set; }

    public int ValorSeleccion
    {
        get
        {
            return Seleccionado ? 1 : 0;
        }
    }
}
