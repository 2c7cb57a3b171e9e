/*
 * Pairs a rate with a currency. Valido applies the same test as Monedas.TieneTasaDeCambioOk.
 * NuevaTasaDeCambio builds the currency from a bare code with no symbol, so amounts formatted
 * through it show the code.
 */
namespace PribeBex.Base.Modelos.BO.Dinero
{
public class TasaDeCambio
{
    #region Variables
    #endregion

    #region Propiedades
    public decimal? Tasa { get; set; }
    public Divisa Divisa { get; set; }

    public bool Valido
    {
        get
        {
            if (Tasa.HasValue)
                if (Tasa.Value > 0)
                    return !string.IsNullOrWhiteSpace(this?.Divisa?.CodigoMoneda);

            return false;
        }
    }
    #endregion

    #region Métodos
    public static TasaDeCambio NuevaTasaDeCambio(decimal? tasa, string codigoMoneda)
    {
        return new TasaDeCambio()
        {
            Divisa = new Divisa()
            {
                CodigoMoneda = codigoMoneda
            },
            Tasa = tasa
        };
    }
#endregion
}
}
