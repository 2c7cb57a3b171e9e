/*
 * Adds conversion factors and database flags to a currency, and wraps a chosen factor with itself
 * in a TasaDeCambio. Because the factors are nullable, a returned rate may carry no value.
 */
using PribeBex.Base.Interfaces;

namespace PribeBex.Base.Modelos.BO.Dinero;

public class Moneda : Divisa, IConsumeBaseDeDatos
{
    #region Variables
    #endregion

    #region Propiedades
    public decimal? FactorOficial { get; set; }
    public decimal? FactorCalculoPVP { get; set; }
    public decimal? FactorPagosPreciosLocal { get; set; }
    public decimal? FactorPagosPreciosMonedaExt { get; set; }
    public bool VinculadaACompaniaSede { get; set; }
    public bool BaseDeDatosEsEnMonedaExtranjera { get; set; }

    public bool CargadoOk { get; set; }
    #endregion

    #region Métodos
    public TasaDeCambio TasaPagos(bool PrecioBaseEnMonedaExt) 
    {
        // True selects FactorPagosPreciosMonedaExt and false selects FactorPagosPreciosLocal. A
        // null factor makes the rate fail TieneTasaDeCambioOk.
        if (PrecioBaseEnMonedaExt)
            return new TasaDeCambio() { Tasa = FactorPagosPreciosMonedaExt, Divisa = this };

        return new TasaDeCambio() { Tasa = FactorPagosPreciosLocal, Divisa = this };
    }

    public TasaDeCambio TasaCalculoPvp()
    {
        return new TasaDeCambio() { Tasa = FactorCalculoPVP, Divisa = this };
    }
    #endregion
}
