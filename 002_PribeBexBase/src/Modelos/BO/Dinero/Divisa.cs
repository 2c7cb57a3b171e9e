/*
 * Describes a currency by symbol and code. It formats amounts with them and counts as valid only
 * with a non-blank code.
 */
using System;

namespace PribeBex.Base.Modelos.BO.Dinero;

public class Divisa
{
    #region Variables
    #endregion

    #region Propiedades
    public string? Simbolo { get; set; }
    public string? CodigoMoneda { get; set; }
    #endregion

    #region Métodos
    public string? MontoFormateado(decimal? Monto)
    {
        if (Monto == null)
            return null;

        // With symbol "$" and 1234.5 this gives "$ 1,234.50" under a comma-grouping culture;
        // without a symbol, the code is shown.
        return $"{SimboloMostrar} {Monto:N2}";
    }

    /// <summary>
    /// Devuelve el símbolo para mostrar en la GUI
    /// </summary>
    public string? SimboloMostrar => Simbolo ?? CodigoMoneda;
    public bool Valido => !String.IsNullOrWhiteSpace(CodigoMoneda);
    #endregion
}
