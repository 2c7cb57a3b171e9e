/*
 * Bolivar currency, also GetMoneda's result for any unmatched code.
 */
namespace PribeBex.Base.Tipos.Dinero;

public class MonedaVEF : MonedaBase
{
	public MonedaVEF()
	{
		_simbolo = "Bs.";
		_denominacionSingular = "BOLIVAR";
		_denominacionPlural = "BOLIVARES";
	}
}
