/*
 * Adds a decimal quantity to a concept-and-amount line.
 */
namespace PribeBex.Prime.Models;

public class CantidadConceptoMontoModel : ConceptoMontoModel
{
    public decimal Cantidad { get; set; }
}
