/*
 * Sets the base fields to "Bs.S" and bolivar soberano names.
 */
namespace PribeBex.Base.Tipos.Dinero;

public class MonedaVES : MonedaBase
{
	public MonedaVES()
	{
		_simbolo = "Bs.S";
		_denominacionSingular = "BOLIVAR SOBERANO";
		_denominacionPlural = "BOLIVARES SOBERANOS";
	}
}
