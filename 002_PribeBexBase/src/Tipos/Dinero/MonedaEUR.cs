/*
 * Sets the base fields to the euro symbol and names.
 */
namespace PribeBex.Base.Tipos.Dinero;

public class MonedaEUR : MonedaBase
{
    public MonedaEUR()
    {
        _simbolo = "€";
        _denominacionSingular = "EURO";
        _denominacionPlural = "EUROS";
    }
}
