/*
 * Marks a value that can be switched on or off as a query parameter.
 */
namespace PribeBex.Base.Interfaces;

public interface IParametroConsulta
{
    bool AplicaComoParametro { get; set; }
}
