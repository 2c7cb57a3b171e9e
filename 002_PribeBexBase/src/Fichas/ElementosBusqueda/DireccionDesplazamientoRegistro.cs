/*
 * Direction for moving from the current record to the next or previous one.
 */
namespace PribeBex.Base.Fichas.ElementosBusqueda;

public enum DireccionDesplazamientoRegistro
{
    Siguiente,
    Anterior
}
