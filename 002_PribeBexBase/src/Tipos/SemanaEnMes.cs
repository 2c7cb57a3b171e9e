/*
 * Week within a month, 1 to 5, with -1 for undefined.
 */
namespace PribeBex.Base.Tipos;

public enum SemanaEnMes : long
{
    NoDefinido = -1,
    PrimeraSemana = 1,
    SegundaSemana = 2,
    TerceraSemana = 3,
    CuartaSemana = 4,
    QuintaSemana = 5
}
