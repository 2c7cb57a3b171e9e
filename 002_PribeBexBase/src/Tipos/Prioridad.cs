/*
 * Priority levels 1 to 5. No member has the default value zero.
 */
namespace PribeBex.Base.Tipos;

public enum Prioridad {
    MuyBaja = 1,
    Baja = 2,
    Normal = 3,
    Alta = 4,
    MuyAlta = 5
}
