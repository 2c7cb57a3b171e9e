/*
 * Tax rate kind: percentage, or a fixed amount per unit.
 */
using System.ComponentModel;

namespace PribeBex.Base.Tipos.Impuestos.Nacionales.Iva;

public enum TipoTarifaImpuesto
{
    [Description("Porcentual")] Porcentual = 0,
    [Description("Valor Nominal")] ValorNominalPorUnidad = 1
}
