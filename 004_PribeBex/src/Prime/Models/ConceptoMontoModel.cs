/*
 * Labels an amount; ToString prints the code, the concept and Monto with two decimals.
 */
namespace PribeBex.Prime.Models;

public class ConceptoMontoModel : MontoModel
{
	public string Concepto { get; set; }

	public override string ToString() => $"[{CodigoMoneda}] {Concepto} {Monto:N2}";
}
