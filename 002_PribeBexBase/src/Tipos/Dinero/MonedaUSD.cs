/*
 * Sets the base fields to the "USD$" symbol and dollar names.
 */
namespace PribeBex.Base.Tipos.Dinero;

public class MonedaUSD : MonedaBase
{
	public MonedaUSD()
	{
		_simbolo = "USD$";
		_denominacionSingular = "DOLAR";
		_denominacionPlural = "DOLARES";
	}
}
