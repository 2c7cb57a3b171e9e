using System.ComponentModel;

namespace PribeBex.Base.Tipos.Documentos
{
    /// <summary>
    /// The Description prefix is the fiscal sequence code, and members 1 to 4 are obsolete since
    /// the 2016 change.
    /// </summary>
    public enum TiposSecuenciasNcf
    {
        // 201603 - Debido a los cambios Fiscales de Marzo 2016, estas TiposSecuenciasNcf quedan en desuso
        [Description("B01: Factura de Crédito Fiscal")]
        NcfFacturaCreditoFiscal = 1,
        [Description("B02: Factura de Consumidor Final")]
        NcfFacturaConsumidorFinal = 2,
        [Description("B03: Nota de Débito")]
        NcfNotaDeDebito = 3,
        [Description("B04: Nota de Crédito")]
        NcfNotaDeCredito = 4,
        // 201603 - Debido a los cambios Fiscales de Marzo 2016, estas TiposSecuenciasNcf entran en vigor a partir de este cambio
        [Description("B14: Facturas de Instituciones Estatales")]
        NcfFacturaInstitucionEstatal = 5,
        [Description("B15: Facturas Empresas sujetas a regimenes especiales")]
        NcfFacturaEmpresasRegimenesEspeciales = 6,
        /// <summary>
        /// Despite its name, this member is the B16 export invoice.
        /// </summary>
        [Description("B16: Facturas Exportacion")]
        NcfFecturaRegistroUnicoIngreso = 7
    }
}
