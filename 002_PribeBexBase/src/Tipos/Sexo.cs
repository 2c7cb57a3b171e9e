/*
 * Sex, stored as 0 for male and 1 for female.
 */
namespace PribeBex.Base.Tipos;

public enum Sexo
{
    Masculino = 0,
    Femenino = 1
}
