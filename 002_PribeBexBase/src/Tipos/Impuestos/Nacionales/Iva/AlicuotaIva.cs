/*
 * Describes one tax rate: either a percentage stored as a fraction in Alicuota, or a fixed amount
 * per unit in ValorNominal, chosen by TipoTarifa. MasImpuesto adds up to three rates to a taxable
 * base, and QuitarImpuesto reverses the same sum to recover the base from a gross amount. Both
 * public methods first decide which rates take part. They then call a private worker on the first
 * rate still in play, which sums every percentage and every fixed amount times the units. When the
 * amount is exempt or this rate is EsNa, only the second and third rates count.
 */
namespace PribeBex.Base.Tipos.Impuestos.Nacionales.Iva;

public class AlicuotaIva
{
    public string CodigoImpuesto { get; set; }
    /// <summary>
    /// Any TipoTarifa other than Porcentual makes the rate count as a fixed per-unit amount in both
    /// workers.
    /// </summary>
    public bool EsPorcentual
    {
        get
        {
            return TipoTarifa == TipoTarifaImpuesto.Porcentual;
        }
    }

    public TipoTarifaImpuesto TipoTarifa { get; set; }

    public string Codigo { get; set; }

    public string Siglas { get; set; }

    /// <summary>
    /// Valor en porcentaje de comisión sin multiplicar por cien ej 30% son  0.3M
    /// </summary>
    public decimal Alicuota { get; set; }
    /// <summary>
    /// For example, an Alicuota of 0.16M gives 16.
    /// </summary>
    public decimal AlicuotaPorCien
    {
        get
        {
            return this.Alicuota * 100;
        }
    }
    public bool EsNa { get; set; }

    public decimal ValorNominal { get; set; }


    public bool Activo { get; set; }

    public string DescripcionClase { get; set; }
    public IvaClaseAlicuota Clase { get; set; }

    /// <summary>
    /// Percentages are added together before being applied, so they never compound. Base 100, a 16%
    /// rate and a fixed rate of 2 with 3 units gives 100 × 1.16 + 6 = 122. Null extra rates are
    /// skipped.
    /// </summary>
    private decimal MasImpuestoAlic(decimal Base, decimal Unidades, AlicuotaIva segundaAlicuota, AlicuotaIva terceraAlicuota)
    {
        decimal Porcentuales = 0;
        if (this.EsPorcentual)
        {
            Porcentuales = this.Alicuota;
        }
        if (segundaAlicuota?.EsPorcentual == true)
        {
            Porcentuales += segundaAlicuota.Alicuota;
        }
        if (terceraAlicuota?.EsPorcentual == true)
        {
            Porcentuales += terceraAlicuota.Alicuota;
        }

        decimal Fijos = 0;
        if (!this.EsPorcentual)
        {
            Fijos = this.ValorNominal * Unidades;
        }
        if (segundaAlicuota != null && !segundaAlicuota.EsPorcentual)
        {
            Fijos += segundaAlicuota.ValorNominal * Unidades;
        }
        if (terceraAlicuota != null && !terceraAlicuota.EsPorcentual)
        {
            Fijos += terceraAlicuota.ValorNominal * Unidades;
        }
        return (Base * (Porcentuales + 1)) + Fijos;
    }

    /// <summary>
    /// Undoes MasImpuestoAlic with the same rates: the fixed amounts come off first, then the
    /// percentage factor divides out. With the rates above, 122 gives (122 − 6) / 1.16 = 100.
    /// </summary>
    private decimal QuitarImpuestoAlic(decimal MontoMasImpuesto, decimal Unidades, AlicuotaIva segundaAlicuota, AlicuotaIva terceraAlicuota)
    {
        decimal Porcentuales = 0;
        if (this.EsPorcentual)
        {
            Porcentuales = this.Alicuota;
        }
        if (segundaAlicuota?.EsPorcentual == true)
        {
            Porcentuales += segundaAlicuota.Alicuota;
        }
        if (terceraAlicuota?.EsPorcentual == true)
        {
            Porcentuales += terceraAlicuota.Alicuota;
        }

        decimal Fijos = 0;
        if (!this.EsPorcentual)
        {
            Fijos = this.ValorNominal * Unidades;
        }
        if (segundaAlicuota != null && !segundaAlicuota.EsPorcentual)
        {
            Fijos += segundaAlicuota.ValorNominal * Unidades;
        }
        if (terceraAlicuota != null && !terceraAlicuota.EsPorcentual)
        {
            Fijos += terceraAlicuota.ValorNominal * Unidades;
        }
        var baseSinImpuestos = (MontoMasImpuesto - Fijos) / (Porcentuales + 1);

        return baseSinImpuestos;
    }

    /// <summary>
    /// When this rate is dropped, whichever of the other two are present are applied, with the
    /// second leading and the third passed as its extra rate. With neither, BaseImp comes back
    /// untouched.
    /// </summary>
    public decimal MasImpuesto(bool Exento, decimal BaseImp, decimal Unidades, AlicuotaIva segundaAlicuota, AlicuotaIva terceraAlicuota)
    {
        if ((Exento || this.EsNa))
        {
            if (segundaAlicuota != null && terceraAlicuota == null)
            {
                return segundaAlicuota.MasImpuestoAlic(BaseImp, Unidades, null, null);
            }
            if (segundaAlicuota == null && terceraAlicuota != null)
            {
                return terceraAlicuota.MasImpuestoAlic(BaseImp, Unidades, null, null);
            }
            if (segundaAlicuota != null && terceraAlicuota != null)
            {
                return segundaAlicuota.MasImpuestoAlic(BaseImp, Unidades, terceraAlicuota, null);
            }
            return BaseImp;
        }
        return this.MasImpuestoAlic(BaseImp, Unidades, segundaAlicuota, terceraAlicuota);
    }

    /// <summary>
    /// Mirrors MasImpuesto rate for rate, so a gross amount from MasImpuesto with the same
    /// arguments returns to its base, up to decimal rounding in the division.
    /// </summary>
    public decimal QuitarImpuesto(bool Exento, decimal MontoConImpuesto, decimal Unidades, AlicuotaIva segundaAlicuota, AlicuotaIva terceraAlicuota)
    {
        if ((Exento || this.EsNa))
        {
            if (segundaAlicuota != null && terceraAlicuota == null)
            {
                return segundaAlicuota.QuitarImpuestoAlic(MontoConImpuesto, Unidades, null, null);
            }
            if (segundaAlicuota == null && terceraAlicuota != null)
            {
                return terceraAlicuota.QuitarImpuestoAlic(MontoConImpuesto, Unidades, null, null);
            }
            if (segundaAlicuota != null && terceraAlicuota != null)
            {
                return segundaAlicuota.QuitarImpuestoAlic(MontoConImpuesto, Unidades, terceraAlicuota, null);
            }
            return MontoConImpuesto;
        }
        return this.QuitarImpuestoAlic(MontoConImpuesto, Unidades, segundaAlicuota, terceraAlicuota);
    }
}
