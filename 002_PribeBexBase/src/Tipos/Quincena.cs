/*
 * Half of a month, long-backed, with -1 for undefined.
 */
namespace PribeBex.Base.Tipos;

public enum Quincena : long
{
    NoDefinido = -1,
    PrimeraQuincena = 1,
    SegundaQuincena = 2
}
