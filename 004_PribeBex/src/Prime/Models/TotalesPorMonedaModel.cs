using System.Collections.Generic;
using System.Linq;

namespace PribeBex.Prime.Models;

public class TotalesPorMonedaModel
{
	public string Titulo { get; set; }

	public List<ConceptoMontoModel> Conceptos { get; set; }

	/// <summary>
	/// Agrupa los conceptos por moneda y acumula los montos individuales.
	/// </summary>
	/// <param name="model">Contendor de conceptos a acumular.</param>
	/// <returns>Lista de conceptos con montos aculumados por moneda.</returns>
	public static List<ConceptoMontoModel> ConceptosPorMoneda(TotalesPorMonedaModel model) =>
	[.. model.Conceptos
				.GroupBy(c => new { Moneda = c.CodigoMoneda })
				.Select(s => new ConceptoMontoModel()
					{
					  CodigoMoneda = s.Key.Moneda,
					  Concepto = model.Titulo + " " + s.Key.Moneda,
					  Monto = s.Sum(m => m.Monto)
					})];

    /// <summary>
    /// Agrega los conceptos del valor a los conceptos del acumulador.
    /// </summary>
    /// <param name="acumulador">Estructura que recibe los conceptos.</param>
    /// <param name="valor">Estructura cuyos conceptos se agregan.</param>
    public static void Acumular(TotalesPorMonedaModel acumulador, TotalesPorMonedaModel valor)
    {
        // A null accumulator, or a source with no concepts, changes nothing. Concepts are appended
        // by reference, not copied.
        if (acumulador != null && valor?.Conceptos?.Any() == true)
        {
            acumulador.Conceptos ??= [];
            acumulador.Conceptos.AddRange(valor.Conceptos);
        }
    }

    public bool HayConceptos => Conceptos?.Any() == true;

	/// <summary>
	/// This sums the local-currency amounts, skipping nulls, not Monto. It returns 0 when there are
	/// no concepts.
	/// </summary>
	public decimal TotalMontoPorMoneda() => Conceptos?.Sum(c => c.MontoMonedaLocal) ?? 0m;

	/// <summary>
	/// Muestra la Moneda Única de los conceptos contenidos, si la hay. Si hay varias, devuelve null.
	/// </summary>
	public string MonedaUnica
	{
		get
		{
			// Null or empty concepts give null, as do two or more distinct codes.
			var grupo = Conceptos?.GroupBy(c => new { c.CodigoMoneda }).ToList();
			return grupo?.Count == 1 ? grupo.Single().Key.CodigoMoneda : null;
		}
	}
 }
