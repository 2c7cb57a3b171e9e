/*
 * Pairs a concept label with a value of any type.
 */
namespace PribeBex.Prime.Models;

public class ConceptoValorValorModel<TValor>
{
    public string Concepto { get; set; }

    public TValor Valor { get; set; }
}
