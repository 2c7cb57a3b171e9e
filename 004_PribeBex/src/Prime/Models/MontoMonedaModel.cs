/*
 * Pairs an amount with its currency model and prints it in that currency's format.
 */
namespace PribeBex.Prime.Models;

public class MontoMonedaModel
{
    public decimal Monto { get; set; }

    public int? Ocurrencias { get; set; }

    public MonedaModel Moneda { get; set; }

    public override string ToString() => Moneda?.MontoFormateado(Monto, true) ?? $"{Monto:N2}";

    public MontoMonedaModel() : base() { }

    /// <summary>
    /// An unknown code leaves Moneda null, so ToString falls back to plain two-decimal formatting.
    /// </summary>
    public MontoMonedaModel(decimal monto, string codigoMoneda)
    {
        Monto = monto;
        Moneda = MonedaModel.GetMonedaModel(codigoMoneda);
    }
}
