/*
 * Currency code constants plus a check that an exchange rate is usable.
 */
namespace PribeBex.Base.Modelos.BO.Dinero
{
public static class Monedas
{
    #region Variables
    public const string MONEDA_USD = "USD";
    public const string MONEDA_COP = "COP";
    public const string MONEDA_EUR = "EUR";
    public const string MONEDA_VES = "VES";
    #endregion

    #region Propiedades
    #endregion

    #region Métodos
    /// <summary>
    /// Requires a non-null rate above zero and a currency with a non-blank code; Tasa 0 or a
    /// missing Divisa gives false.
    /// </summary>
    public static bool TieneTasaDeCambioOk(TasaDeCambio tasa)        
    {
        if (tasa != null)
            if (tasa.Tasa.HasValue)
                if (tasa.Tasa.Value > 0)
                    return tasa.Divisa?.Valido ?? false;

        return false;
    }
#endregion
}
}
