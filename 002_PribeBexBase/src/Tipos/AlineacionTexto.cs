/*
 * Horizontal text alignment: left, centre, right or justified.
 */
namespace PribeBex.Base.Tipos
{
    public enum AlineacionTexto
    {
        Izquierda,
        Centro,
        Derecha,
        Justificado
    }
}
