/*
 * Plain holder pairing an optional amount with an optional currency code.
 */
namespace PribeBex.Base.Tipos.Dinero;

public class MonedaDenominacion
{
	public decimal? Monto { get; set; }
	public string? Moneda { get; set; }
}
