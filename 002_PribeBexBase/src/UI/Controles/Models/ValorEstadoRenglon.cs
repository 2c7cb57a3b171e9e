/*
 * State of a row: undetermined, ready, or with errors.
 */
namespace PribeBex.Base.UI.Controles.Models;

public enum ValorEstadoRenglon
{
    Indeterminado,
    Listo,
    ConError
}
