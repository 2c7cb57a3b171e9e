/*
 * Holds an amount, its currency code and an optional local-currency amount.
 */
namespace PribeBex.Prime.Models;

public class MontoModel
{
    public decimal? MontoMonedaLocal { get; set; }

    public decimal Monto { get; set; }

    public string CodigoMoneda { get; set; }
}
